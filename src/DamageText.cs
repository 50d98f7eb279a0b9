/*
 * Floating text that rises 1 unit per second, starts fading after 0.75 s and destroys its object
 * at 1.5 s.
 */
using UnityEngine;
using TMPro;

public class DamageText : MonoBehaviour
{
    public TextMeshProUGUI text;

    private float speed;

    private float timer = 0f;

    SpriteRenderer sprite;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        speed = 1f;
    }

    void Update()
    {
        timer += Time.deltaTime;

        transform.position += new Vector3(0, speed * Time.deltaTime, 0);

        if(timer > 0.75f){
            // Alpha falls by 1 per second, so fully opaque text is at about 0.25 alpha when the
            // object is destroyed.
            text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - speed * Time.deltaTime);
        }

        if(timer >= 1.5f){
            Destroy(gameObject);
        }
    }
}
