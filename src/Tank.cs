using UnityEngine;
using System.Collections;

public class Tank : MonoBehaviour
{
	public int Type = 1;                         // Тип танка
	public float Speed = 1.0f;                   // Скорость
	public bool TT;    	                         // Может ли разрушать кирпичи
	public GameObject LevelUpTank;               // GameObject нового уровня танка что бы с нами сделать в случае улучшения
	private GameObject MainCamera;               // Сразу ссылка на камеру
	private Vector3 StartCamera;                 // Стартовая позиция камеры
	private bool Move;                           // Check on moving
	private Vector3 StartPos;                    // Стартовая позиция
	private bool BC;                             // Bricks to crash
	private bool Good;                           // Неуязвимость
	public GameObject Aura;                      // Аура неуязвимости
	public GameObject AuraiOs;                   // Аура для iOs
	public GameObject Boat;                      // Модель лодки
	public bool GodOnStart;                      // С Неуязвимостью ли стартуем?
	private bool boat;                           // Плыть можно на лодке
	private Vector3 Inercia = Vector3.zero;      // Инерция. Импульс
	private Manager manager;                     // Ссылка на основного управляющего который управляет всем в сцене
	public GameObject Crash;                     // Взрыв
    private DataManager dataManager;             // Ссылка на управляющего данными
	private bool destr;                          // Уничтожен ли танк
    private int XX;                              // Текущая целая X и Y координаты
    private int YY;
    public GameObject Sled;                      // Сам физ объект следа
    private float stime = 0.1f;                  // Время до появления следующего следа
    public GameObject Tre;                       // Физ объект трав
    private float ttime = 0.2f;                  // Время до появления следующего следа от травы 

    private float OldX;                          // Стартовые значения осей управления
    private float OldY;

    private System.Collections.Generic.List<GameObject> Waters = new System.Collections.Generic.List<GameObject>();   // Массив вод, по которым плыли, нужен для сбрасывания CollisionIgnore
	
	// Use this for initialization
	void Start ()
	{
        XX = (int)transform.position.x;
        YY = (int)transform.position.z;
        manager = FindObjectOfType<Manager>();
        dataManager = FindObjectOfType<DataManager>();
        StartPos = transform.position;      // Для респавна (в будущем)
		Speed += dataManager.Stage / 35f;
        if (GodOnStart == true)
		{
			SetGood();
		}
        OldX = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
        OldY = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
		destr = false;
	}

    void Update()
    {
        if (Time.timeScale == 0)
        {
            gameObject.GetComponent<AudioSource>().mute = true;
        }
        if (dataManager.Map[XX, YY] == 22 && boat == false && Move == true)  // Создание следа на льде
        {
            stime -= Time.deltaTime;
            if (stime < 0.0f)
            {
                Instantiate(Sled, transform.position + transform.up * 0.04f,
                    transform.rotation);
                stime = 0.1f;
            }
        }

        if (dataManager.Map[XX, YY] == 20 && Move == true)  // Создание следа на траве
        {
            ttime -= Time.deltaTime;
            if (ttime < 0.0f)
            {
                Instantiate(Tre, transform.position, transform.rotation);
                ttime = 0.2f;
            }
        }
    }
	
	void FixedUpdate ()
	{
        XX = (int)transform.position.x;
        YY = (int)transform.position.z;

        if (dataManager.Map[XX, YY] == 20 && boat == false)
        {
            Inercia = 0.995f * Inercia;
        }
        else
        {
            Inercia = Vector3.zero;
        }

        BC = false;

        if (Input.GetKey(KeyCode.UpArrow))
        {
            MoveForvard(1);
        }
        else
            if (Input.GetKey(KeyCode.DownArrow))
        {
            MoveBack(1);
        }
        else
            if (Input.GetKey(KeyCode.LeftArrow))
        {
            MoveLeft(1);
        }
        else
            if (Input.GetKey(KeyCode.RightArrow))
        {
            MoveRight(1);
        }
        else
        {
            transform.Translate(transform.InverseTransformDirection(Inercia * Time.fixedDeltaTime)); // Using Inercia

            float Horiz = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
            float Vert = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");

            if (Horiz == 0.0f && Vert == 0.0f)         // Если танк стоит, отключаем звук
            {
                gameObject.GetComponent<AudioSource>().mute = true;
                Move = false;
            }
            else
            {
                if (Mathf.Abs(Horiz) > Mathf.Abs(Vert))
                {
                    if (Horiz > 0.0f)
                    {
                        MoveRight(Horiz);
                    }
                    else
                    {
                        MoveLeft(Horiz);
                    }
                }
                else
                {
                    if (Vert > 0.0f)
                    {
                        MoveForvard(Vert);
                    }
                    else
                    {
                        MoveBack(Vert);
                    }
                }
            }
        }
	}

    void MoveTank(float Delta)
    {
        if (dataManager.Map[XX, YY] == 22 && boat == false)
        {
            transform.Translate(Vector3.back * Speed / 2 * Time.fixedDeltaTime); // На льду скорость в 2 раза меньше
        }
        else
        {
            Vector3 v = Vector3.back * Speed * Time.fixedDeltaTime + transform.InverseTransformDirection(Inercia * Time.fixedDeltaTime);
            float delta =  Speed * Time.fixedDeltaTime / v.magnitude;
            transform.Translate(delta * v); // Using Inercia
        }
        gameObject.GetComponent<AudioSource>().mute = false;
        Move = true;
		
        if (dataManager.Map[XX, YY] == 20 && boat == false) // На поле - замедление за счет инерции
        {
            Inercia = 0.995f * Inercia;
        }
        else
        {
            Inercia = Vector3.zero;
        }
    }

    public void MoveForvard(float Y)
    {
        transform.eulerAngles = new Vector3(0, 180, 0);
        MoveTank(Y);
        Inercia.z = Speed;
    }

    public void MoveBack(float Y)
    {
        transform.eulerAngles = new Vector3(0, 0, 0);
        MoveTank(Y);
        Inercia.z = -Speed;
    }

    public void MoveLeft(float X)
    {
        transform.eulerAngles = new Vector3(0, 90, 0);
        MoveTank(X);
        Inercia.x = -Speed;
    }

    public void MoveRight(float X)
    {
        transform.eulerAngles = new Vector3(0, -90, 0);
        MoveTank(X);
        Inercia.x = Speed;
    }

    public void SetGood()                // Установить неуязвимость
    {
        Good = true;                     // Бессмертный
		Aura.SetActive(true);            // Аура неуязвимости
		StartCoroutine(EndGood());       // Конец эффекта
    }
	
	IEnumerator EndGood()                // Неуязвимость невечна!
	{
		yield return new WaitForSeconds(10.0f);  // Ждать 10 секунд..
        Good = false;                            // Не быть бессмертным
        Aura.SetActive(false);                   // И без ауры!
	}

	public void SetBoat()               // Установить лодку
	{ 
        Boat.GetComponent<MeshRenderer>().enabled = true;  // Показать модель лодки
        boat = true;                                       // Переменная возможности плыть по воде
		StartCoroutine(BoatEnd());                         // Ждать конец лодки
    }
	
	IEnumerator BoatEnd()
	{
		yield return new WaitForSeconds(10.0f);            // Ждем 10 секунд и лодочка ломается
		while (dataManager.Map[(int)transform.position.x, (int)transform.position.z] == 19)  // Но если мы плаваем по воде то не ломаем ее
		{
			yield return null;                             // Постоянно проверяем
		}
		
		Boat.GetComponent<MeshRenderer>().enabled = false;  // Скрыть модель лодки
	    boat = false;                                       // Не плавать!
		
		GameObject[] W = Waters.ToArray();                  // Вернуть все воды в обычное состояние!
		Collider[] col = transform.root.GetComponentsInChildren<Collider>();
		
		for (int i = 0; i < W.Length; i++)
		{
			for (int j = 0; j < col.GetLength(0); j++)
			{
				Physics.IgnoreCollision(W[i].GetComponent<Collider>(), col[j], false);   // Вернуть столкновения всех коллайдеров танка со всеми водами
			}
		}
		Waters.Clear();                                     // Очищаем массив рек и озер
	}

	public void LevelUp()                                   // Улучшение танка
	{
		if (LevelUpTank != null)
		{
			MyRespown MR = FindObjectOfType<MyRespown>();  // Сообщаем точке возрождения о новом танке
			MR.MyTank = Instantiate(LevelUpTank, transform.position, transform.rotation);  // Создаем НАС
			Destroy(gameObject);                             // И уничтожаем старый танк
		}
	}

	void OnCollisionEnter(Collision collision)              // Взаимодействие с кирпичом и водой
	{
		GameObject target = collision.gameObject;

		if (target.CompareTag("Bricks") && TT == true)      // Если столкнулись с кирпичом и не просты мы танк то можем разрушить
		{
			if (BC == false)
			{
				target.GetComponent<Bricks>().Crash();       // Разрушить
				BC = true;                                   // Разрушено (флаг сбрасывается при движении)
			}
			else                  // Разрушить и так и так
			{
				Destroy(target);
			}
		}

		if (target.CompareTag("Water"))   // Столкновение с водой
		{
			Collider[] col = transform.root.GetComponentsInChildren<Collider>();

			for (int i = 0; i < col.GetLength(0); i++)
			{
				Physics.IgnoreCollision(target.GetComponent<Collider>(), col[i], boat);  // С лодкой танк может плыть по речкам и озеркам
			}
			if (boat)
			{
				Waters.Add(target);           // Запомнить воду, чтобы потом вернуть столкновения
			}
		}
    }

	public void destroy()
	{
		if (destr)      // Дабы избежать повторного срабатывания этой функции
		{
			return;
		}

		destr = true;
		if (Good && !manager.IsGameOver())  // Неуязвим, переключаем destr и выходим
		{
			destr = false;
			return;
		}
		GameObject ExploisionObject = Instantiate(Crash, transform.position, transform.rotation);
		
		if (!manager.IsGameOver())
		{
			Destroy(ExploisionObject, 2);
		}

		manager.Live--;
		Destroy(gameObject);                              // Уничтожить танк
	}
}
