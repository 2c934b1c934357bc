/*
 * Holds the player's vital stats and changes them on frame timers: each Update advances four
 * independent timers for hunger, thirst, damage and regeneration. Every change goes through the
 * Add and Set methods, which clamp values to 0–100 and refresh the Uinfo display.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    public int hp;
    public int hungry;
    public int thirsty;
    public int ackNum;
    public bool IsInjuried;
    public bool IsFlashlight;
    public int roomid_now;
    public GameObject ure;

    private float time1;
    private float time2;
    private float time3;
    private float time4;
    private Uinfo uinfo;

    void Start()
    {
        uinfo = GameObject.Find("Canvas").transform.Find("group_info").GetComponent<Uinfo>();
    }

    void Update()
    {
        UseHungry();
        UseThirsty();
        UseHp();
        BackHp();
    }

    void UseHungry()
    {
        // Once past 15 s, the timer resets to 0 without adding that frame's time. Example: from
        // 100, hunger reaches 0 after 20 drops, about five minutes.
        if(time1 > 15)
        {
            AddHungry(-5);
            time1 = 0;
        }
        else
        {
            time1 += Time.deltaTime;
        }
    }

    void UseThirsty()
    {
        if (time2 > 10)
        {
            AddThirsty(-5);
            time2 = 0;
        }
        else
        {
            time2 += Time.deltaTime;
        }
    }

    void UseHp()
    {
        // Every 8 s, empty hunger, empty thirst and injury each cost 1 hp, so all three together
        // cost 3.
        if (time3 > 8)
        {
            if (hungry <= 0)
            {
                AddHp(-1);
            }

            if (thirsty <= 0)
            {
                AddHp(-1);
            }
            if (IsInjuried)
            {
                AddHp(-1);
            }
            time3 = 0;
        }
        else
        {
            time3 += Time.deltaTime;
        }
    }

    void BackHp()
    {
        if (time4 > 5)
        {
            // Regains 1 hp per 5 s only when all three conditions are clear and hp is below 100.
            if(hp < 100 && !IsInjuried && hungry > 0 && thirsty > 0)
            {
                AddHp(1);
            }
            time4 = 0;
        }
        else
        {
            time4 += Time.deltaTime;
        }
    }

    public void AddHp(int h)
    {
        hp += h;

        if(hp > 100)
        {
            hp = 100;
        }
        if(hp < 0)
        {
            hp = 0;
        }
        uinfo.XsInfo();
        // The death animation is replayed on every call while hp stays at 0.
        if(hp <= 0)
        {
            GetComponent<Animator>().Play("player_dh_die");
        }
    }

    public void AddHungry(int hu)
    {
        hungry += hu;

        if (hungry > 100)
        {
            hungry = 100;
        }
        if (hungry < 0)
        {
            hungry = 0;
        }
        uinfo.XsInfo();
    }

    public void AddThirsty(int th)
    {
        thirsty += th;

        if (thirsty > 100)
        {
            thirsty = 100;
        }
        if (thirsty < 0)
        {
            thirsty = 0;
        }
        uinfo.XsInfo();
    }

    public void SetInjuried(bool ij)
    {
        IsInjuried = ij;
        uinfo.XsInfo();
    }

    /// <summary>
    /// Shows ure and freezes time-based updates by setting timeScale to 0.
    /// </summary>
    void Restart()
    {
        ure.SetActive(true);
        Time.timeScale = 0;
    }
}
