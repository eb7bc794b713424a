/*
 * Spawns enemy tanks at one of three random points on a timer. It does so while the Manager still
 * has enemies left to send and fewer than NumberTanks are alive. The stage sets both the spawn
 * interval and how often stronger tank types appear. Each spawn plays the point's particles and
 * creates the tank half a second later. EnemyTankDestoy frees a live slot, and stage 35 mixes
 * bosses into the stream.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyRespown : MonoBehaviour
{

    public int NumberTanks = 4;
    Manager manager;
    public GameObject[] RespownPoint = new GameObject[3];
    public GameObject[] Tanks = new GameObject[4];

    public GameObject[] Boss = new GameObject[4];

    int NBoss = 20;

    DataManager dataManager;

    float RandomTankBar = 0.5f, RespownTime = 1;
    // Use this for initialization
    void Start()
    {
        manager = FindObjectOfType<Manager>();
        dataManager = FindObjectOfType<DataManager>();
        int stage = dataManager.Stage;
        // Chance for each type draw. Stage 10 gives 0.778, so type 0 comes 77.8% of the time, type
        // 1 17.3%, type 2 3.8% and type 3 1.1%. At stage 45 the bar reaches 0 and every tank is
        // type 3.
        RandomTankBar = 1.0f - 0.0222222223f * stage;
        // Stage 1 waits 190/60 ≈ 3.17 s between spawns and stage 20 waits 1.9 s. From stage 42 on,
        // the 0.5 s floor applies.
        RespownTime = (190 - (stage - 1) * 4) / 60.0f;
        if (RespownTime < 0.5f)
            RespownTime = 0.5f;
        time = RespownTime;

        // The first tank comes at once, without the count checks in FixedUpdate.
        Respown();
    }

    int RespownTank = 0;
    float time;
    int dtank = 0;

    int NTank = 0;

    private void FixedUpdate()
    {
        if (manager.IsGameOver())
            return;

        if (manager.Enemy > 0 && NTank < NumberTanks)
        {
            time -= Time.fixedDeltaTime;
            if (time < 0)
            {
                time = RespownTime;

                Respown();

            }
        }
    }

    public void BossRespown()
    {
        int PP = Random.Range(0, 3);
        ParticleSystem ps = RespownPoint[PP].GetComponentInChildren<ParticleSystem>();
        ps.Play();
        StartCoroutine(CreateNewBoss(Boss[dataManager.BossNumber() - 1], RespownPoint[PP].transform.position, RespownPoint[PP].transform.rotation));
    }

    void Respown()
    {
        int N = Random.Range(0, 3);
        float K = Random.value;
        int NTankSel = 3;
        // Each later type is tried only after the earlier one fails its own draw. Type 3 is what
        // remains.
        if (K < RandomTankBar)
            NTankSel = 0;
        else
        {
            K = Random.value;
            if (K < RandomTankBar)
                NTankSel = 1;
            else
            {
                K = Random.value;
                if (K < RandomTankBar)
                    NTankSel = 2;
            }
        }
        ParticleSystem ps = RespownPoint[N].GetComponentInChildren<ParticleSystem>();
        ps.Play();
        // Война с боссами
        if (dataManager.Stage == 35)
        {
            // On stage 35 every 20th spawn is a random boss instead of a tank. Bosses don't count
            // toward NTank or Manager.Enemy.
            NBoss--;
            if (NBoss <= 0)
            {
                NBoss = 20;
                StartCoroutine(CreateNewBoss(Boss[Random.Range(0, 4)], RespownPoint[N].transform.position, RespownPoint[N].transform.rotation));
                return;
            }
        }

        StartCoroutine(CreateNewTank(Tanks[NTankSel], RespownPoint[N].transform.position, RespownPoint[N].transform.rotation));
    }

    IEnumerator CreateNewBoss(GameObject Boss, Vector3 position, Quaternion rotation)
    {
        yield return new WaitForSeconds(0.5f);

        Instantiate(Boss, position, rotation);

    }

    IEnumerator CreateNewTank(GameObject Tank, Vector3 position, Quaternion rotation)
    {
        yield return new WaitForSeconds(0.5f);

        Tank = Instantiate(Tank, position, rotation);
        NTank++;
        RespownTank++;
        // Enemy is lowered only when the tank appears, after the delay.
        manager.Enemy--;
        // Spawns 4, 11, 18 and so on, every 7th up to 95, carry a bonus.
        if (RespownTank == 4 || RespownTank == 11 || RespownTank == 18 || RespownTank == 25 || RespownTank == 32 || RespownTank == 39 || RespownTank == 46 || RespownTank == 53 || RespownTank == 60
              || RespownTank == 67 || RespownTank == 74 || RespownTank == 81 || RespownTank == 88 || RespownTank == 95)
        {
            Tank.GetComponent<EnemyTank>().SetBonus();
        }
    }

    public void EnemyTankDestoy()
    {
        dtank++;
        NTank--;
    }
}
