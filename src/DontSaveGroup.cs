/*
 * Answers whether an object with the given name may be saved: false when the name matches any
 * listed object's name, and false for every name when all is set.
 */
using UnityEngine;

public class DontSaveGroup : MonoBehaviour
{
    public GameObject[] dontsave;
    public bool all;

    public bool PdCanSave(string n)
    {
        bool b = true;
        for(int i = 0; i < dontsave.Length; i++)
        {
            if (n == dontsave[i].name)
            {
                b = false;
            }
        }
        if (all)
        {
            b = false;
        }
        return b;
    }
}
