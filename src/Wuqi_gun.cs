/*
 * Gun with up to 6 rounds. UseBullet fires when ammo remains: it plays particles, spawns a bullet
 * at v facing f, takes one round, plays sound 3 and flashes the lamp. With no ammo it only plays
 * sound 2. Update keeps the lamp lit until lightTime passes 0.1 s.
 */
using UnityEngine;

public class Wuqi_gun : MonoBehaviour
{
    public GameObject lamp;
    public int bullet;
    private ParticleSystem ps;
    private Msound msd;

    private float lightTime;
    private bool isLight;

    void Start()
    {
        ps = transform.Find("tx_gun").GetComponent<ParticleSystem>();
        msd = transform.Find("msound").GetComponent<Msound>();
    }

    void Update()
    {
        if (isLight)
        {
            lamp.SetActive(true);
            lightTime += Time.deltaTime;
        }
        // The lamp stays on over the frames where time is summed past 0.1 s, then the flash state
        // is reset together.
        if (lightTime > 0.1)
        {
            lamp.SetActive(false);
            lightTime = 0;
            isLight = false;
        }
    }

    public void UseBullet(bool f, Vector3 v)
    {
        if (bullet > 0)
        {
            ps.Play();
            isLight = true;
            GameObject bu = Instantiate(Resources.Load("Wp/bullet")) as GameObject;
            // The new bullet starts with its hit flag cleared.
            bu.GetComponent<Mack>().isAck = false;
            bu.transform.position = v;
            bu.GetComponent<Bullet>().SetFlip(f);
            bullet--;
            msd.PlaySound(3);
        }
        else
        {
            msd.PlaySound(2);
        }
    }

    public void AddBullet(int b)
    {
        bullet += b;
        // Adding beyond the cap is dropped: 4 plus 5 gives 9, which is clamped to 6.
        if (bullet > 6)
        {
            bullet = 6;
        }
    }
}
