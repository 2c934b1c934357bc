/*
 * Places item prefabs named Wp/wp plus each wpsList entry as children when the object starts, then
 * sets isInsert. Items get a fixed small pose when isGuizi is set; otherwise their positions and
 * scales are parsed from the matching entries in positionList and scaleList, which must have at
 * least as many entries as wpsList.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class InsertWp : MonoBehaviour
{

    public List<string> wpsList;
    public List<string> positionList;
    public List<string> scaleList;
    public bool isInsert;
    public bool isGuizi;

    // Start is called before the first frame update
    void Start()
    {
        InsWp();
    }

    public void InsWp()
    {
        for (int i = 0; i < wpsList.Count; i++)
        {
            GameObject obj = Instantiate(Resources.Load("Wp/wp" + wpsList[i]), transform) as GameObject;
            if (isGuizi)
            {
                obj.transform.localPosition = new Vector3(0f, -0.8f, 0f);
                obj.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
            }
            else
            {
                obj.transform.localPosition = V3Parse(positionList[i]);
                obj.transform.localScale = V3Parse(scaleList[i]);
            }
            // Static bodies keep the placed items from falling under physics.
            obj.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
        isInsert = true;
    }

    public static Vector3 V3Parse(string s)
    {
        // Expects text like (0.5, -1, 0): the parentheses are stripped, the rest is split on
        // commas, and each part goes through float.Parse with a dot as the decimal point, which
        // accepts the leading spaces.
        s = s.Replace("(", "").Replace(")", "");
        string[] sArray = s.Split(',');
        CultureInfo c = CultureInfo.InvariantCulture;
        return new Vector3(float.Parse(sArray[0], c), float.Parse(sArray[1], c), float.Parse(sArray[2], c));
    }

}
