/*
 * Scrolls the sprite material's texture horizontally, its x offset growing by 0.5 per second of
 * game time.
 */
using UnityEngine;

public class RepeatBackGround : MonoBehaviour
{
	private SpriteRenderer sprite;
	private float speed = 0.5f;
	void Start()
	{
		sprite = GetComponent<SpriteRenderer>();
	}
	void Update()
	{
		Vector2 offset = new Vector2(Time.time * speed, 0);
		sprite.material.mainTextureOffset = offset;
	}
}
