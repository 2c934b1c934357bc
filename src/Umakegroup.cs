/*
 * Opens the crafting list when the make button is clicked and hides it again when the close button
 * is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Umakegroup : MonoBehaviour
{
    public GameObject bt_make;
    public GameObject makelist;
    public GameObject bt_close;

    // Start is called before the first frame update
    void Start()
    {
        bt_make.GetComponent<Button>().onClick.AddListener(delegate
        {
            makelist.SetActive(true);
        });

        bt_close.GetComponent<Button>().onClick.AddListener(delegate
        {
            makelist.SetActive(false);
        });
    }
}
