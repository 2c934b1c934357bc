/*
 * Key item that registers itself with any search-tagged Msea trigger it enters. pickUpKey then
 * adds an Ekey built from passWord, keys and keyName to Mwp's key list and destroys the key
 * object, and SetInfo sets the password before pickup.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    public string keyName;
    public int passWord;
    public int keys;
    private Rigidbody2D rb;
    private Msea msea;
    private Mwp mwp;
    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        mwp = GameObject.Find("Canvas").transform.Find("mwp").GetComponent<Mwp>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "search")
        {
            msea = collision.gameObject.GetComponent<Msea>();
            msea.keyList.Add(this);
        }
    }

    public void pickUpKey()
    {
        Ekey ekey = new Ekey(passWord, keys, keyName);
        mwp.mkeyList.Add(ekey);
        Destroy(gameObject);
    }

    public void SetInfo(int p)
    {
        passWord = p;
    }
}
