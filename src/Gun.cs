using UnityEngine;
using System.Collections.Generic;

public class Gun : MonoBehaviour
{
	public GameObject Projectile;             // Из чего будем стрелять?
	public float time = 0.5f;                 // Задержка между выстрелами
	public bool Enemy;                        // Вражеский выстрел?
	private Manager manager;                  // У главного управляющего ищем есть ли паузы чтобы не стрелять
	private float t;                          // Оставшееся время до следующего выстрела
    private float dtime;                      // Задержка между двойными выстрелами (чтобы две стрелы сразу не вылетели)
	private Tank tank;                        // Сам танк, для определения кому можно пулями разбрасываться
	private List<GameObject> ProjArray = new List<GameObject>();  // Массив летящих пуль данного танка
	
	// Use this for initialization
	void Start ()
	{
		t = time;
		if (gameObject.GetComponents<AudioSource>().Length > 0)
		{
			gameObject.GetComponent<AudioSource>().Stop();
		}
		manager = FindObjectOfType<Manager>();
		tank = GetComponentInParent<Tank>();
	}
	
	void FixedUpdate ()
	{
		if (Enemy && manager.IsStop())
		{
			return;
		}

		t -= Time.fixedDeltaTime;               // Задержка между двойными выстрелами
        dtime -= Time.fixedDeltaTime;

        if ( (!Enemy && Input.GetKey(KeyCode.Space)) || 
            (Enemy && Random.value < 0.1f)  )  // Вражеский танк стреляет случайно
		{
			Fire();
		}
	}

	public void Fire()   // Стреляммм
	{
		if ((t <= 0.0f && Enemy) || 
           (t <= 0.0f && tank.Type == 3 && ProjArray.Count < 4) ||
           (!Enemy && ProjArray.Count < 1 && dtime <= 0.0f && (tank.Type == 2 || tank.Type == 1 || tank.Type == 4)))
		{
            dtime = 0.25f;
			GameObject p = Instantiate(Projectile, transform.position, transform.rotation);  // Выстрел

			if (gameObject.GetComponents<AudioSource>().Length > 0)                    // При наличии звука проиграть его
			{
				gameObject.GetComponent<AudioSource>().Play();
			}

			if (Enemy == true)
			{
				p.GetComponent<Projectile>().SetEnemy();      
			}

			if (Enemy == false)
			{
				p.GetComponent<Projectile>().Parent = this;  // У нашего танка нужно добавить пулю и добавить ссылку на себя в пулю
				ProjArray.Add(p);
			}

			Collider[] col = transform.root.GetComponentsInChildren<Collider>();

			for (int i = 0; i < col.GetLength(0); i++)
			{
				Physics.IgnoreCollision(p.GetComponent<Collider>(), col[i]);  // Своему родному танку стрелять в него невозмжоно
			}

			t = time;
		}
	}

	public void Destr(GameObject proj)    // Пуля уничтожилась, удалить ее из массива
	{
		ProjArray.Remove(proj);
	}
}
