using UnityEngine;

/// <summary>
/// Кнопка гуглоплейгеймса
/// </summary>

public class GPGSButton : MonoBehaviour
{
	public bool ShowLiderBoard;
	public bool ShowAchivment;
	public bool ShowWeb;
	public bool SingIn;
	public bool SignOut;
    public bool Giftiz;

	private DataManager dataManager;

	public GameObject Invisible;
	public GameObject Naked;
	public GameObject Badge;
	public GameObject Warning;

	// Use this for initialization
	void Start ()
	{
		dataManager = FindObjectOfType<DataManager>();
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (Giftiz)
        {
            SetGiftizButtonTexture(); // Сменить текстуру кнопки
        }
	}

    public void SetGiftizButtonTexture()    // Изменение текстуры кнопки
    {
        Invisible.SetActive(false);        // Скрыть все состояния кнопки
        Naked.SetActive(false);
        Badge.SetActive(false);
        Warning.SetActive(false);
    }
}
