/*
 * Serializable record that pairs a key name with two integers, passWord and keys, exposed through
 * pass-through properties. The parameterless constructor leaves the name null and both numbers at
 * zero.
 */
using UnityEngine;
using System;

[Serializable]
public class Ekey
{
    private string keyName;
    private int passWord;
    private int keys;

    public Ekey() { }

    /// <summary>
    /// The argument order is password, keys, name, which differs from the order of the fields.
    /// </summary>
    public Ekey(int passWord, int keys, string keyName)
    {
        this.passWord = passWord;
        this.keys = keys;
        this.keyName = keyName;
    }

    public int PassWord
    {
        get
        {
            return passWord;
        }
        set
        {
            this.passWord = value;
        }
    }

    public int Keys
    {
        get
        {
            return keys;
        }
        set
        {
            this.keys = value;
        }
    }

    public string KeyName
    {
        get
        {
            return keyName;
        }
        set
        {
            this.keyName = value;
        }
    }
}
