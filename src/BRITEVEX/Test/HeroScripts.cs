using Assets.HeroEditor.Common.Scripts.CharacterScripts;
using BRITEVEX.Battle;
using UnityEngine;

namespace BRITEVEX.Test
{
    /// <summary>
    /// Start and Update are empty, so this component does nothing.
    /// </summary>
    public class HeroScripts : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
