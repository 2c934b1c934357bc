/*
 * Serializable item record. Wuping.pickUpWp builds one from its own fields and passes it to
 * Mwp.AddWp. The three strings come through the constructor. Worn, bullet and battery are set
 * afterwards through their properties.
 */
using UnityEngine;
using System;

[Serializable]
public class Ewuping
{
    private string wps;
    private string wpName;
    private string useStr;

    private int worn;
    private int bullet;
    private float battery;

    public Ewuping() { }

    /// <summary>
    /// Worn, bullet and battery stay at their defaults of zero until they are assigned through the
    /// properties.
    /// </summary>
    public Ewuping(string wps, string wpName, string useStr)
    {
        this.wps = wps;
        this.wpName = wpName;
        this.useStr = useStr;
    }

    /// <summary>
    /// Wps is text; the Wuping field it is copied from is parsed as an int by WpItem, so it holds
    /// digits in that flow.
    /// </summary>
    public string Wps
    {
        get
        {
            return wps;
        }
        set
        {
            this.wps = value;
        }
    }

    public string WpName
    {
        get
        {
            return wpName;
        }
        set
        {
            this.wpName = value;
        }
    }

    public string UseStr
    {
        get
        {
            return useStr;
        }
        set
        {
            this.useStr = value;
        }
    }

    public int Worn
    {
        get
        {
            return worn;
        }
        set
        {
            this.worn = value;
        }
    }

    public int Bullet
    {
        get
        {
            return bullet;
        }
        set
        {
            this.bullet = value;
        }
    }

    public float Battery
    {
        get
        {
            return battery;
        }
        set
        {
            this.battery = value;
        }
    }
}
