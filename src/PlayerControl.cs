/*
 * Drives the player character from on-screen buttons. The button handlers only set request flags
 * or movement axes, and FixedUpdate consumes them each physics step in a fixed order: move, jump,
 * attack, search, friction. The bools isJumping, isAcking, isSearching and isPaing work as action
 * states that exclude each other, checked both when a button is pressed and while each step runs.
 * Ladder climbing starts from outside through OnLadder and ends by jumping. SetWuQi and
 * SetFlashlight swap held equipment, return the previous item to Mwp with its wear, bullets or
 * battery, and rebuild the matching equip button under group_zb.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    public float moveSpeed;
    public float jumpForce;
    public float searchTime;
    public bool isJumping;
    public bool isAcking;
    public bool isSearching;
    public bool isPaing;
    public bool isFlip;
    public Rigidbody2D rb;
    public Animator animator;
    public PhysicsMaterial2D pm1;
    public PhysicsMaterial2D pm2;
    public GameObject ground;
    public GameObject search;
    public GameObject mwpobj;
    public GameObject wq1;
    public GameObject wq2;
    public GameObject fl;
    public GameObject bt_up;
    public GameObject bt_attack;
    public GameObject bt_jump;
    public GameObject bt_left;
    public GameObject bt_right;
    public GameObject bt_search;
    public GameObject bt_close1;
    public GameObject group_zb;
    public Msound msd;

    /// <summary>
    /// Request flags set by the button handlers and cleared by the FixedUpdate step that acts on
    /// them, so each press is handled at most once.
    /// </summary>
    private bool jumpPressed;
    private bool ackPressed;
    private bool seaPressed;
    /// <summary>
    /// Held axes: -1, 0 or 1 horizontally, and 0 or 1 vertically while climbing. They are set on
    /// button down and zeroed on button up.
    /// </summary>
    private float horizontalMove;
    private float verticalMove;
    private float seaTime;
    /// <summary>
    /// Bottom y and height of the current ladder, stored by OnLadder. Climbing stops once the
    /// player's y reaches ladderY + ladderHeight.
    /// </summary>
    private float ladderY;
    private float ladderHeight;
    private PlayerInfo pinfo;
    private IsGround ig;
    private Msea msea;
    private Mwp mwp;
    private Wuqi_dollar wqd;
    private Wuqi_gun wqg;
    private Flashlight fll;
    private Usubtitle usb;

    void Start()
    {
        pinfo = GetComponent<PlayerInfo>();
        ig = ground.GetComponent<IsGround>();
        msea = search.GetComponent<Msea>();
        mwp = mwpobj.GetComponent<Mwp>();
        wqd = wq1.GetComponent<Wuqi_dollar>();
        wqg = wq2.GetComponent<Wuqi_gun>();
        fll = fl.GetComponent<Flashlight>();
        // The subtitle is found by path under the object named Canvas, so that hierarchy must
        // exist when the player starts.
        usb = GameObject.Find("Canvas").transform.Find("subtitle").GetComponent<Usubtitle>();

        // Attack, jump and the move buttons react on press, while search and close react on click.
        // Left, right and up share one down handler and one up handler, which tell them apart by
        // the GameObject passed in.
        EventTriggerListener.Get(bt_attack).onDown = OnAttack;
        EventTriggerListener.Get(bt_jump).onDown = OnJump;
        EventTriggerListener.Get(bt_search).onClick = OnSearch;
        EventTriggerListener.Get(bt_close1).onClick = OnClose1;
        EventTriggerListener.Get(bt_left).onDown = OnMoveDown;
        EventTriggerListener.Get(bt_right).onDown = OnMoveDown;
        EventTriggerListener.Get(bt_up).onDown = OnMoveDown;
        EventTriggerListener.Get(bt_left).onUp = OnMoveUp;
        EventTriggerListener.Get(bt_right).onUp = OnMoveUp;
        EventTriggerListener.Get(bt_up).onUp = OnMoveUp;

        // Applies the stored weapon index so that the weapon objects, the equip button and the
        // animator parameter match ackNum at start. Nothing is held yet, so nothing is stowed.
        int w = pinfo.ackNum;
        pinfo.ackNum = 0;
        SetWuQi(w);
    }

    void Update()
    {
     
    }

    void FixedUpdate()
    {
        // Order matters: ydMove reads speedAdd, which setFriction sets last, so movement uses the
        // ground state from the previous physics step.
        ydMove();
        trJump();
        gjAttack();
        sxSearch();
        setFriction();
    }

    void OnAttack(GameObject go)
    {
        // An attack can't be queued during a search, jump, another attack or climbing.
        if(go == bt_attack && !isSearching && !isJumping && !isAcking && !isPaing)
        {
            ackPressed = true;
        }
    }

    void OnJump(GameObject go)
    {
        // A jump needs isGrounding and no attack or search in progress. Climbing is not checked,
        // so trJump leaves the ladder first.
        if(go == bt_jump && !isJumping && ig.isGrounding && !isAcking && !isSearching)
        {
            jumpPressed = true;

        }
    }

    void OnSearch(GameObject go)
    {
        if(go == bt_search && !isJumping && !isAcking && !isSearching && !isPaing)
        {
            seaPressed = true;

        }
    }

    /// <summary>
    /// Ends a search from the close button: it clears the animator flag and the search state, hides
    /// the search panel and calls msea.closeOldItems.
    /// </summary>
    void OnClose1(GameObject go)
    {
        if (go == bt_close1)
        {
            animator.SetBool("isSearch", false);
            isSearching = false;
            search.SetActive(false);
            msea.closeOldItems();
        }
    }

    void OnMoveDown(GameObject go)
    {
        if(go == bt_left)
        {
            horizontalMove = -1;
        }
        else if(go == bt_right)
        {
            horizontalMove = 1;
        }
        else if(go == bt_up && isPaing)
        {
            verticalMove = 1;
            animator.SetInteger("Pa", 1);
        }
    }

    void OnMoveUp(GameObject go)
    {
        if (go == bt_left)
        {
            horizontalMove = 0;
        }
        else if (go == bt_right)
        {
            horizontalMove = 0;
        }
        else if (go == bt_up)
        {
            verticalMove = 0;
            animator.SetInteger("Pa", 0);
        }
    }

    void ydMove()
    {
        // Horizontal velocity is only driven when the player is free to move, and vertical speed
        // is kept so gravity and jumps still act. Example: moveSpeed 300 with a 0.02 s fixed step
        // gives 6 units/s on the ground and 7.2 in the air.
        if (!isAcking && !isSearching && !isPaing)
        {
            rb.velocity = new Vector2(horizontalMove * moveSpeed * speedAdd * Time.fixedDeltaTime, rb.velocity.y);
        }
        
        if (horizontalMove != 0 && !isPaing && !isSearching)
        {
            // Moving right (1) gives an x scale of -1 and sets isFlip, and moving left gives a
            // scale of 1. The run animation only starts when grounded.
            transform.localScale = new Vector3(-horizontalMove, 1, 1);
            if (horizontalMove > 0)
            {
                isFlip = true;
            }
            else
            {
                isFlip = false;

            }
            if (ig.isGrounding)
            {
                animator.SetBool("isRun", true);
            }
        }
        else
        {
            animator.SetBool("isRun", false);
        }
        // While climbing, only the vertical velocity is set, at 0.8 of moveSpeed scaled by the
        // fixed step. At or above the top the body is stopped, and with gravity off it stays
        // there.
        if (isPaing)
        {
            if (transform.position.y < ladderY + ladderHeight)
            {
                rb.velocity = new Vector2(rb.velocity.x, verticalMove * moveSpeed * 0.8f * Time.fixedDeltaTime);
            }
            else
            {
                
                rb.velocity = Vector2.zero;
            }
        }
    }

    void trJump()
    {
        if (jumpPressed)
        {
            // Jumping off a ladder first restores gravity, so the jump arcs back down.
            if (isPaing)
            {
                NoLadder();
            }
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            animator.SetBool("isJump", true);
            // Clearing isGround makes the landing check below wait until isGround turns true
            // again, instead of firing on the jump step itself.
            ig.isGround = false;
            isJumping = true;
            jumpPressed = false;
        }
        if (isJumping && ig.isGround)
        {
            animator.SetBool("isJump", false);
            msd.PlaySound(6);
            isJumping = false;
        }
    }

    void gjAttack()
    {
        if (ackPressed)
        {
            // A press while airborne is dropped rather than kept for later, because the flag is
            // cleared either way.
            if (!isJumping)
            {
                animator.SetBool("isAck", true);
                // Sound 4 plays only for ackNum 0 and 1.
                if (pinfo.ackNum == 0 || pinfo.ackNum == 1)
                {
                    msd.PlaySound(4);
                }
                isAcking = true;
            }

            ackPressed = false;
        }
        if (isAcking)
        {
            // The attack ends when the base-layer state named player_dh_ack plus (ackNum + 1) has
            // run past its full length; for example, ackNum 2 waits on player_dh_ack3. With ackNum
            // 1, wqd.BeDes runs once per attack.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.player_dh_ack" + (pinfo.ackNum + 1)))
            {
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f) //动画是否播完
                {
                    animator.SetBool("isAck", false);
                    if(pinfo.ackNum == 1)
                    {
                        wqd.BeDes();
                    }
                    isAcking = false;
                }
            }
        }
    }

    void sxSearch()
    {
        if (seaPressed)
        {
            animator.SetBool("isSearch", true);
            isSearching = true;
            search.SetActive(true);
            seaTime = 0;
            msea.isSea = true;

            seaPressed = false;
        }

        // seaTime only advances while msea.isSea is true, and the wait scales with the number of
        // entries left in wpList and keyList.
        if (isSearching)
        {
            if (msea.isSea)
                seaTime += Time.fixedDeltaTime;
            if(msea.wpList.Count + msea.keyList.Count > 0)
            {
                // Example: two items plus one key with searchTime 0.5 calls seaItems after 1.5 s,
                // then the timer restarts for the next reveal.
                if (seaTime > (msea.wpList.Count + msea.keyList.Count) * searchTime)
                {
                    msea.seaItems();
                    seaTime = 0;
                }
            }
            else
            {
                // With both lists empty, the wait is fixed at five times searchTime.
                if (seaTime > searchTime * 5)
                {
                    msea.seaItems();
                    seaTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Grabbing needs no search in progress and a vertical speed under 0.5. The player is snapped
    /// 0.3 left of x with scale -1 when f is true, or 0.3 right with scale 1 otherwise, gravity is
    /// switched off and the climb bounds are stored. It returns isPaing, which is also true if the
    /// player was already climbing when the grab conditions fail.
    /// </summary>
    public bool OnLadder(float x, float y, float h,bool f)
    {
        if (!isSearching && MyAbs(rb.velocity.y) < 0.5f)
        {
            rb.velocity = Vector2.zero;
            if (f)
            {
                gameObject.transform.position = new Vector3(x - 0.3f, transform.position.y, transform.position.z);
                transform.localScale = new Vector3(-1, 1, 1);
                if (horizontalMove > 0)
                {
                    isFlip = true;
                }
                else
                {
                    isFlip = false;
                }
            }
            else
            {
                gameObject.transform.position = new Vector3(x + 0.3f, transform.position.y, transform.position.z);
                transform.localScale = new Vector3(1, 1, 1);
                if (horizontalMove > 0)
                {
                    isFlip = true;
                }
                else
                {
                    isFlip = false;
                }
            }
            
            animator.Play("player_dh_pa_zc");
            rb.gravityScale = 0;
            ladderY = y;
            ladderHeight = h;
            bt_up.SetActive(true);
            isPaing = true;
        }
        return isPaing;
    }

    /// <summary>
    /// Leaves the ladder by setting gravityScale to a fixed 2 and hiding the up button.
    /// </summary>
    void NoLadder()
    {
        isPaing = false;
        rb.gravityScale = 2;
        bt_up.SetActive(false);
    }

    /// <summary>
    /// Grounded uses pm1 and a speed factor of 1; airborne uses pm2 and 1.2, which ydMove applies
    /// on the next step.
    /// </summary>
    void setFriction()
    {
        if (ig.isGrounding)
        {
            rb.sharedMaterial = pm1;
            speedAdd = 1;
        }
        if (!ig.isGrounding)
        {
            rb.sharedMaterial = pm2;
            speedAdd = 1.2f;
        }  
    }

    float speedAdd = 1;

    /// <summary>
    /// Stows the held weapon before equipping w. Weapon 1 goes back to Mwp as item "6" only when
    /// worn &gt; 0, weapon 2 always goes back as item "3" with its bullet count, and each loses its
    /// equip button clone. Then w picks the active weapon object and the button prefab loaded from
    /// Resources.
    /// </summary>
    public void SetWuQi(int w)
    {
        if(pinfo.ackNum == 1)
        {
            Destroy(group_zb.transform.Find("bt_dollar(Clone)").gameObject);
            if(wqd.worn > 0)
            {
                Ewuping wp = new Ewuping("6", "水果刀", "手持一把武器：水果刀");
                wp.Worn = wqd.worn;
                mwp.AddWp(wp);
            }
        }
        if (pinfo.ackNum == 2)
        {
            Destroy(group_zb.transform.Find("bt_gun(Clone)").gameObject);
            Ewuping wp = new Ewuping("3", "玩具枪", "手持一把武器：玩具枪");
            wp.Bullet = wqg.bullet;
            mwp.AddWp(wp);
        }
        if (w == 0)
        {
            wq1.SetActive(false);
            wq2.SetActive(false);
        }
        else if(w == 1)
        {
            wq1.SetActive(true);
            wq2.SetActive(false);
            Instantiate(Resources.Load<GameObject>("UI/bt_dollar"), group_zb.transform);
        }
        else if (w == 2)
        {
            wq1.SetActive(false);
            wq2.SetActive(true);
            Instantiate(Resources.Load<GameObject>("UI/bt_gun"), group_zb.transform);
        }

        // ackNum is updated last because the stow checks above must see the old value.
        pinfo.ackNum = w;
        animator.SetInteger("ackNum", pinfo.ackNum);
    }

    /// <summary>
    /// Turning the flashlight on only adds its equip button. Turning it off while one is held
    /// switches the lamp off, removes the button and returns item "10" to Mwp with the remaining
    /// battery.
    /// </summary>
    public void SetFlashlight(bool b)
    {
        if(b == true)
        {
            Instantiate(Resources.Load<GameObject>("UI/bt_flashlight"), group_zb.transform);
        }
        else if (pinfo.IsFlashlight)
        {
            fll.SetLamp(false);
            Destroy(group_zb.transform.Find("bt_flashlight(Clone)").gameObject);
            Ewuping wp = new Ewuping("10", "手电筒", "手持一把手电筒");
            wp.Battery = fll.battery;
            mwp.AddWp(wp);
        }
        pinfo.IsFlashlight = b;
        fl.SetActive(b);
    }

    /// <summary>
    /// Uses the held weapon: ackNum 1 calls wqd.BeWorn, and ackNum 2 fires from wq1's position in
    /// the direction given by isFlip.
    /// </summary>
    void StartAck()
    {
        if (pinfo.ackNum == 1)
        {
            wqd.BeWorn();
        }
        else if (pinfo.ackNum == 2)
        {
            wqg.UseBullet(isFlip, wq1.transform.position);
        }
    }

    /// <summary>
    /// Subtracts h from hp. Injury can be set here but never cleared, since SetInjuried is only
    /// reached while the player is not injured.
    /// </summary>
    public void BeHurt(bool b,int h)
    {
        pinfo.AddHp(-h);
        if (!pinfo.IsInjuried)
        {
            pinfo.SetInjuried(b);
        }
        if (b)
        {
            usb.SetHurtText();
        }
    }

    /// <summary>
    /// Absolute value, used by the ladder grab speed check.
    /// </summary>
    float MyAbs(float a)
    {
        if(a < 0)
        {
            return -a;
        }
        else
        {
            return a;
        }
    }

}
