using UnityEngine;

public class Mdes : MonoBehaviour
{
    public int damage;
    public int worn;
    public bool isDes;

    /// <summary>
    /// Damage accumulates, and isDes latches true once damage reaches worn: with worn 30, hits of
    /// 20 and then 10 destroy the object.
    /// </summary>
    public void beHurt(int h)
    {
        damage = damage + h;
        if (damage >= worn)
        {
            isDes = true;
        }
    }
}
