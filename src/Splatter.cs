/*
 * Styles and moves one UI ink splat. On Start it picks a random sprite, colour and angle, then
 * each frame it slides down at a random speed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Splatter : MonoBehaviour
{
    public List<Sprite> sprites;
    Image image;
    public Color32 splatColor;
    public Transform glass;

    float speed;

    void Awake()
    {
        image = GetComponent<Image>();
        glass = transform.root.Find("Glass");
    }

    void Start()
    {
        image.sprite = sprites[Random.Range(0, sprites.Count)];
        // This runs in Start, not Awake, so the splatColor the spawner sets right after
        // Instantiate is already in place.
        ApplyStyle();
        speed = Random.Range(20, 40);
    }

    void Update()
    {
        transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - speed * Time.deltaTime);
    }

	public void ApplyStyle()
	{
		image.color = splatColor;
		transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
        // If an active Glass object sits under the root, alpha is set to 0.4, whatever alpha the
        // colour had.
        if (glass != null && glass.gameObject.activeSelf)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0.4f);
        }
	}
}
