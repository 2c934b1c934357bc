/*
 * Wraps a URP Light2D with setters for intensity and color plus an optional flicker. While
 * isBuLing is set, a single timer t1 counts up and toggles the light object: it stays on until t1
 * passes st1 seconds, then off until t1 passes st2, and t1 resets at each switch.
 */
using UnityEngine;

public class Lamp : MonoBehaviour
{
    public UnityEngine.Experimental.Rendering.Universal.Light2D li;
    public bool isBuLing;
    public float st1;
    public float st2;
    private float t1;
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        OnBuLing();
    }

    public void SetIntensity(float i)
    {
        li.intensity = i;
    }

    public void SetColor(float r,float g,float b)
    {
        li.color = new Color(r, g, b);
    }

    private void OnBuLing()
    {
        if (isBuLing)
        {
            // The light must sit on a different object than this component, because if switching
            // it off disabled this object, Update would stop and the light would never come back
            // on.
            if (li.gameObject.activeSelf)
            {
                if(t1 > st1)
                {
                    li.gameObject.SetActive(false);
                    t1 = 0f;
                }
                else
                {
                    t1 = t1 + Time.deltaTime;
                }
            }
            else
            {
                if (t1 > st2)
                {
                    li.gameObject.SetActive(true);
                    t1 = 0f;
                }
                else
                {
                    t1 = t1 + Time.deltaTime;
                }
            }
        }        
    }

    /// <summary>
    /// 设置不规律闪烁状态
    /// </summary>
    /// <param name="b">开关</param>
    /// <param name="f1">亮灯时间</param>
    /// <param name="f2">关灯时间</param>
    public void SetBuLing(bool b,float f1,float f2)
    {
        isBuLing = b;
        st1 = f1;
        st2 = f2;
    }
}
