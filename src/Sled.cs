using UnityEngine;

public class Sled : MonoBehaviour {

    private SpriteRenderer renderer;  // Рисовальник
    private Color color;              // Цвет для того чтобы цвет менять
    public float time = 1.0f;         // Сколько следу будет жить

    // Use this for initialization
    void Start ()
    {
        renderer = GetComponentInChildren<SpriteRenderer>();
        color = renderer.material.color;
    }
	
	// Update is called once per frame
	void Update () {
        color.a -= Time.deltaTime / time;            // След медленно исчезает

        renderer.material.color = color;
        if (color.a <= 0.0f)
        {
            Destroy(gameObject);            // и следа не остается
        }
	}
}
