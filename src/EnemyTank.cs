using UnityEngine;
using System.Collections;

public class EnemyTank : MonoBehaviour {

	public int Type = 1;                        // Тип спрайта танка (внешний вид)
	public int Live = 1;                        // Количество жизней
	public float Speed = 1.0f;                  // Скорость танка
	public bool boat;                           // Плавает ли по воде
    private Manager manager;                    // Ссылка на главного управляющего
    private DataManager dataManager;            // Ссылка на управляющего данными
    private Vector3 OldPosition;                // Старая позиция танка (для проверки его столкновения со стеной)
    private Renderer rend;                      // Сам движок рендера с его помощью можно отслеживать изменения его свойств
    private bool MUp;                           // Состояния движений
    private bool MDown;
    private bool MLeft;
    private bool MRight;
    private bool ReRand;                        // Перегенерировать сторону движения танка
    private bool bonus;                         // Является ли он бонусным
    public GameObject Body;						// Обьект Body танка
    public GameObject Crash;					// Обьект взрыва
    public GameObject Smoke;					// Левел 2
    public GameObject Fire;						// Левел 3
    private int XX;
    private int YY;
    private float stime = 0.1f;
    private float ttime = 0.2f;
    public GameObject Sled;
    public GameObject Tre;
    private bool SuperMove;                     // Едет ли он напрямик к базе

    // Use this for initialization
    void Start ()
    {
        XX = (int)transform.position.x;
        YY = (int)transform.position.z;
        manager = FindObjectOfType<Manager>();
        dataManager = FindObjectOfType<DataManager>();
        OldPosition = transform.position;
        rend = Body.GetComponent<Renderer>();
        Speed += 1.5f * dataManager.Stage / 35;
        StartCoroutine(Bonus());
    }

    public void SetBonus()                      // Установить как бонусный танк
    {
        bonus = true;
    }

	void OnCollisionEnter(Collision collision)  // При столкновении с водой наш танк может плавать по воде в случае boat = true
	{
		GameObject target = collision.gameObject;
		
		if (target.CompareTag("Water") && boat == true)
		{
			Physics.IgnoreCollision(target.GetComponent<Collider>(), transform.root.GetComponent<Collider>(), boat);
		}
	}

    void Update ()
    {
        if (Time.timeScale == 0)
        {
            gameObject.GetComponent<AudioSource>().mute = true;
        }
        if (dataManager.Map[XX, YY] == 22 && boat == false)  // Создание следа на льде
        {
            stime -= Time.deltaTime;
            if (stime < 0.0f)
            {
                Instantiate(Sled, transform.position + transform.up * 0.04f,
                    transform.rotation);
                stime = 0.1f;
            }
        }
        if (dataManager.Map[XX, YY] == 20)  // Создание следа на траве
        {
            ttime -= Time.deltaTime;
            if (ttime < 0.0f)
            {
                Instantiate(Tre, transform.position - transform.up * 0.005f, transform.rotation);
                ttime = 0.2f;
            }
        }
    }

	void FixedUpdate () 
	{
        XX = (int)transform.position.x;
        YY = (int)transform.position.z;

		if (manager.IsStop())
		{
			return;
		}

        if (Vector3.Distance(OldPosition,transform.position) < 0.5f * Time.fixedDeltaTime)  // Танк не движется
        {
            ReRand = true;   // Поменять сторону движения
        }

        OldPosition = transform.position;  // Запомнить текущую позицию

        if (SuperMove)
        {
            GoToStab();
        }
        else
        {
            RandomMove();
        }

        if (MUp)
        {
            MoveForvard();
        }
        else
            if (MDown)
        {
            MoveBack();
        }
        else
                if (MRight)
        {
            MoveRight();
        }
        else
                    if (MLeft)
        {
            MoveLeft();
        }
        }

    private void RandomMove()  // Немного случайно будем брести, больше играть направление. За это главная отвечает константа 0.005 которая задает вероятность смены направления
    {
        if (Random.value < 0.005f || ReRand)  // Или пришло перегенерировать сторону движения (потому что уперлись)
        {
            ReRand = false;
            int t = (int)(Random.value * 4f);  // Кубик 4, ибо 4 стороны

            if (t == 0)
            {
                MUp = true;
                MDown = false;
                MLeft = false;
                MRight = false;
            }
            else
                if (t == 1)
            {
                MUp = false;
                MDown = true;
                MLeft = false;
                MRight = false;
            }
            else
                    if (t == 2)
            {
                MUp = false;
                MDown = false;
                MLeft = true;
                MRight = false;
            }
            else
                        if (t == 3)
            {
                MUp = false;
                MDown = false;
                MLeft = false;
                MRight = true;
            }
        }
    }
    void GoToStab()  // Узнать в какую сторону двигать чтобы попасть в штаб
    {
        if (Random.value < 0.005f || ReRand)  // Или пришло перегенерировать сторону движения (потому что уперлись)
        {
            ReRand = false;
            if (manager.GetVes(XX - 1,YY) == 0 && manager.GetVes(XX + 1, YY) == 0 &&
                manager.GetVes(XX, YY - 1) == 0 && manager.GetVes(XX, YY + 1) == 0)  // Ничего не найдено? Тогда двигаемся случайно
            {
                RandomMove();
            }
            else     // Если что-то найдено
            {

                int Summ = manager.GetVes(XX - 1, YY) + manager.GetVes(XX + 1, YY) + manager.GetVes(XX, YY - 1) + manager.GetVes(XX, YY + 1);
                float YesOrNo = Random.value * Summ;

                int t = (int)(Random.value * 4f);  // Кубик 4, ибо 4 стороны
                if (YesOrNo < manager.GetVes(XX - 1, YY))
                {
                    t = 2;
                }
                else
                    if (YesOrNo < manager.GetVes(XX - 1, YY) + manager.GetVes(XX + 1, YY))
                {
                    t = 3;
                }
                else
                        if (YesOrNo < manager.GetVes(XX - 1, YY) + manager.GetVes(XX + 1, YY) + manager.GetVes(XX, YY - 1))
                {
                    t = 1;
                }
                else
                {
                    t = 0;
                }
                if (Random.value < 0.9f)
                {
                    int max = manager.GetVes(XX - 1, YY);
                    t = 2;
                    if (max < manager.GetVes(XX + 1, YY))
                    {
                        max = manager.GetVes(XX + 1, YY);
                        t = 3;
                    }
                    if (max < manager.GetVes(XX, YY - 1))
                    {
                        max = manager.GetVes(XX, YY - 1);
                        t = 1;
                    }

                    if (max < manager.GetVes(XX, YY + 1))
                    {
                        max = manager.GetVes(XX, YY + 1);
                        t = 0;
                    }
                }
                if (t == 0)
                {
                    MUp = true;
                    MDown = false;
                    MLeft = false;
                    MRight = false;
                }
                else
                    if (t == 1)
                {
                    MUp = false;
                    MDown = true;
                    MLeft = false;
                    MRight = false;
                }
                else
                        if (t == 2)
                {
                    MUp = false;
                    MDown = false;
                    MLeft = true;
                    MRight = false;
                }
                else
                            if (t == 3)
                {
                    MUp = false;
                    MDown = false;
                    MLeft = false;
                    MRight = true;
                }
            }
        }
    }

    public void MoveForvard()
	{
		transform.eulerAngles = new Vector3(0, 180, 0);
        if (dataManager.Map[XX, YY] == 22 && boat == false)
        {
            transform.Translate(Vector3.back * Speed / 2 * Time.fixedDeltaTime);  // На льду скорость в 2 раза меньше
            
        }
        else
        {
            transform.Translate(Vector3.back * Speed * Time.fixedDeltaTime);
        }
        gameObject.GetComponent<AudioSource>().mute = false;
    }

	public void MoveBack()
	{
		transform.eulerAngles = new Vector3(0, 0, 0);
        if (dataManager.Map[XX, YY] == 22 && boat == false)
        {
            transform.Translate(Vector3.back * Speed / 2 * Time.fixedDeltaTime);  // На льду скорость в 2 раза меньше

        }
        else
        {
            transform.Translate(Vector3.back * Speed * Time.fixedDeltaTime);
        }
        gameObject.GetComponent<AudioSource>().mute = false;
    }

    public void MoveLeft()
	{
		transform.eulerAngles = new Vector3(0, 90, 0);
        if (dataManager.Map[XX, YY] == 22 && boat == false)
        {
            transform.Translate(Vector3.back * Speed / 2 * Time.fixedDeltaTime);  // На льду скорость в 2 раза меньше

        }
        else
        {
            transform.Translate(Vector3.back * Speed * Time.fixedDeltaTime);
        }
        gameObject.GetComponent<AudioSource>().mute = false;
    }

	public void MoveRight()
	{
		transform.eulerAngles = new Vector3(0, -90, 0);
        if (dataManager.Map[XX, YY] == 22 && boat == false)
        {
            transform.Translate(Vector3.back * Speed / 2 * Time.fixedDeltaTime);  // На льду скорость в 2 раза меньше

        }
        else
        {
            transform.Translate(Vector3.back * Speed * Time.fixedDeltaTime);
        }
        gameObject.GetComponent<AudioSource>().mute = false;
    }

	IEnumerator Bonus()   // Эфект, мигание цветом
	{
		while(true)
		{
			if (bonus)
			{
                if (rend.material.color == Color.red)                // Циклически меняем цвет
                {
                    rend.material.color = Color.green;
                }
                else
                if (rend.material.color == Color.green)
                {
                    rend.material.color = Color.yellow;
                }
                else
                if (rend.material.color == Color.yellow)
                {
                    rend.material.color = Color.red;
                }
                else
                {
                    rend.material.color = Color.yellow;
                }
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void destroy(bool All)  // Уничтожить
	{
		Live--;
		
		if (bonus == true)              // Если бонус то добавить бонус
		{
			manager.NewBonus();
		}

		bonus = false;                  // В любом случае установить бонус в false
		rend.material.color = Color.white;   

		if (Live > 0 && !All)             // Если жизни остались
		{
			if (Live == 2)     // Левел 2
			{
				GameObject t = Instantiate(Smoke, transform.position, transform.rotation);
				t.transform.parent = transform;
			}
			else             // Левел 1
			if (Live == 1)
			{
				GameObject t = Instantiate(Fire, transform.position, transform.rotation);
				t.transform.parent = transform;
			}
            return;
		}

        if (!All)
        {
            manager.SetScore(1, Type);      // Баллы + уничтожен вражеский танк. Но не тогда когда весь уровень выигрываем
        }
		EnemyRespown R = FindObjectOfType<EnemyRespown>();
		R.EnemyTankDestoy();
		GameObject ExploisionObject = Instantiate(Crash, transform.position, transform.rotation); // Взрыв
		
		if (!manager.IsGameOver())
		{
            Destroy(ExploisionObject, 2);
		}

		if (Type >= 5)
		{
			manager.YouWin();
		}

		Destroy(gameObject);
	}
}
