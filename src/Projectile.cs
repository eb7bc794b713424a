using UnityEngine;

public class Projectile : MonoBehaviour
{
	public bool BB;                          // Сможет разрушить камни
    public bool NonStop;                      // Пробивает ли чтобы разрушить стену и двигаться дальше
	public float Speed = 6.0f;                // Скорость выстрела
	public GameObject Explosion;              // Взрыв при попадании
	private bool Enemy;                       // Выстрелил вражеский танк?
	public Gun Parent;                        // Основной кусочек танка тот с которого вылетела пуля (для удаления после взрыва)
	public GameObject BCrasher;               // То что уничтожает стены при пролетании мимо
	
	public void SetEnemy()               
	{
		Enemy = true;
	}
	
	void FixedUpdate () 
	{
		transform.Translate(Vector3.back * Speed * Time.fixedDeltaTime);
	}
	
	public bool isEnemy()         
	{
		return Enemy;
	}
	
	void OnCollisionEnter(Collision collision)       // Стрела в стену или другое что не подвижно и она в ней застопорилась
	{
		GameObject target = collision.gameObject;
		ContactPoint contact = collision.contacts[0];
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		
		if (Enemy)                // А стрелял враг!
		{
			if (target.tag == "MyTank")              // Попали в тебя
			{
				target.GetComponent<Tank>().destroy();           // Уничтожить
				Destroy(gameObject);                 // И уничтожить нашу пулю
				return;
			}
			else
				if (target.tag == "EnemyTank")         // Попадание врага в вражеский танк? ну что с него взять бывает
			{
				Physics.IgnoreCollision(target.GetComponent<Collider>(), transform.root.GetComponent<Collider>());
				return;
			}
		}
		else                      // Нет стрелял ты
		if (target.tag == "EnemyTank")        // Попали во вражеский танк
		{
			target.GetComponent<EnemyTank>().destroy(false);    // Уничтожить его да баллы дать да прочее
			if (!Enemy)
			{
				Parent.Destr(gameObject);
			}
			Destroy(gameObject);
			return;
		}
		
		if (target.tag == "Water")   // Выстрел в воду
		{
			Physics.IgnoreCollision(target.GetComponent<Collider>(), transform.root.GetComponent<Collider>());  
			return;
		}
		if (target.tag == "Trash")   // В мусор
		{
			Physics.IgnoreCollision(target.GetComponent<Collider>(), transform.root.GetComponent<Collider>());
			return;
		}
		if (target.tag == "Bricks")            // Если попали в кирпич то его на уничтожение
		{
			target.GetComponent<Bricks>().Crash();
			BCrasher.GetComponent<BCrasher>().Boom();
            if (NonStop)
                return;
		}
		if (target.tag == "Stone" && BB == true)
		{
			target.GetComponent<Stone>().Crash();
			BCrasher.GetComponent<BCrasher>().BBoom();
		}
		if (target.tag == "Shtab")
		{
			Manager MNG = FindObjectOfType<Manager>();
			MNG.GameOver();
		}
		
		D(contact.point, rotation);
	}
	
	public void D(Vector3 pos, Quaternion rotation)       // Уничтожение пули
	{
		GameObject E = Instantiate(Explosion, pos, rotation);  // Взрыв
		Destroy(E, 1.0f);
		
		if (!Enemy)
		{
			Parent.Destr(gameObject);
		}
		Destroy(gameObject);
	}
}
