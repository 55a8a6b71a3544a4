/// <summary>
/// A dismissable notice panel: Show puts the given message into textNoti and activates the object,
/// and clicking btnConfirm (wired in Start) deactivates it again.
/// </summary>
public class AlreadyNameScripts : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField] private UnityEngine.UI.Button btnConfirm;
    [UnityEngine.SerializeField] private TMPro.TextMeshProUGUI textNoti;

    private void Start() {
        this.btnConfirm.onClick.AddListener(this.OnConfirm);
    }

    private void OnConfirm() {
        this.gameObject.SetActive( false );
    }

    public void Show(string textNotification) {
        this.textNoti.text = textNotification;
        this.gameObject.SetActive(true);
    }
}
