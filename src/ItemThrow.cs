/*
 * Moves a dropped item: it flies along a lowered arc to a landing point, shows a pulsing
 * indicator, and waits for a tap or a collection call. A tap adds the item to the inventory and
 * queues it for the slave character. The collection methods move the item straight toward a
 * position and deactivate it after 0.5 seconds. ThrowItem and ThrowIntoBag reset state through
 * setting first. Every end path decrements EnemyControl.ThrowItemCount; only ItemGetMotionEnd adds
 * the item.
 */
using UnityEngine;
using System.Collections;

public class ItemThrow : MonoBehaviour
{
    bool fireItem;

    public Vector3 startPosition;
    public Vector3 randingPosion;

    public SpriteRenderer ItemImage;

    public SpriteRenderer ItemOriginImage;
    private ItemData.ItemSort _itemType;
    /// <summary>
    /// The enum value indexes both image arrays, so they must follow the enum's order.
    /// </summary>
    public ItemData.ItemSort itemType
    {
        get
        {
            return _itemType;
        }
        set
        {
            _itemType = value;
            int spriteNumber = (int)_itemType;
            Sprite spriteOrigin = ItemData.Instance.ItemImages[spriteNumber];
            Sprite spritePopup = ItemData.Instance.ItemPopUpImages[spriteNumber];
            ItemOriginImage.sprite = spriteOrigin;
            ItemImage.sprite = spritePopup;

        }
    }

    private float startTime;
    public GameObject Indicator;
    public CircleCollider2D IndicatorCollider;
    SlaveControl slaveControl;

    void Start()
    {
        ItemTransform = transform;
        startTime = Time.time;
        Hashtable hash = new Hashtable();
        hash.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));
        hash.Add("time", 0.3f);
        hash.Add("looptype", iTween.LoopType.pingPong);
        hash.Add("easetype", iTween.EaseType.easeInOutBack);
        // The indicator pulses from 0.9 scale back and forth every 0.3 seconds.
        iTween.ScaleFrom(Indicator, hash);

        if (slaveControl == null)
        {
            GameObject slaveObject = GameObject.FindGameObjectWithTag("Slave");
            slaveControl = slaveObject.GetComponent<SlaveControl>();
        }

    }


    void Update()
    {
        if (fireItem)
        {
            randingPosion.z = 0;
            // The arc's center is the midpoint lowered by 1 unit, and Slerp runs between offsets
            // from that center. Progress is elapsed time divided by half the distance, so points 4
            // units apart take 2 seconds.
            Vector3 centerPosition = (startPosition + randingPosion) * .5f;

            float distance =  Vector3.Distance(startPosition , randingPosion)/2;

            centerPosition -= new Vector3(0, 1, 0);

            Vector3 start_relCenter = startPosition - centerPosition;
            Vector3 end_relCenter = randingPosion - centerPosition;

            float fracComplete = (Time.time - startTime) / distance;
            ItemTransform.position = Vector3.Slerp(start_relCenter, end_relCenter, fracComplete);
            ItemTransform.position += centerPosition;

            // Slerp clamps its fraction at 1, so the item reaches the landing point, which is
            // detected by comparing both coordinates in truncated tenths.
            if ((int)(ItemTransform.position.x * 10) == (int)(randingPosion.x*10) )
            {
                if( (int)(ItemTransform.position.y*10) == (int)(randingPosion.y*10) )
                {
                    fireItem = false;
                    Indicator.SetActive(true);
                }

            }
        }


        if (intoBag)
        {
            // Moves straight toward BagPos at bagGospeed units per second without overshooting.
            float step = bagGospeed * Time.deltaTime;
            Vector3 movePos = Vector3.MoveTowards(ItemTransform.position, BagPos, step);
            ItemTransform.position = movePos;
        }

        // Only the first touch is used when one or two fingers are down.
        if (Input.touchCount == 1 || Input.touchCount == 2)
        {
            if (canTouch)
            {
                Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                itemTouchEvent(wp);
            }
        }

    }

    [HideInInspector]
    public bool canTouch = true;

    private void setting()
    {
        fireItem = false;
        Indicator.SetActive(false);
        canTouch = true;
        intoBag = false;
        startTime = Time.time;
        gameObject.tag = "Item";
    }




    private void itemTouchEvent(Vector3 wp)
    {

        Vector2 touchPos = new Vector2(wp.x, wp.y);

        // The tap counts only if the topmost collider at the point is this indicator and the bag
        // has room. canTouch then blocks repeated adds of the same item.
        if (IndicatorCollider == Physics2D.OverlapPoint(touchPos) && !BagControl.BagIsFull)
        {
            canTouch = false;
            ItemData.Instance.addItem(1, itemType.ToString());
            slaveControl.touchedItemQueue.Enqueue(this);
            slaveControl.RunToItem();
            Indicator.SetActive(false);
        }

    }

    public void ThrowItem(Vector3 start_pos, Vector3 end_pos)
    {
        setting();
        startPosition = start_pos;
        randingPosion = end_pos;
        fireItem = true;
    }

    Vector3 BagPos;

    bool intoBag;
    float bagGospeed = 12f;

    Transform ItemTransform;

    public void ThrowIntoBag(Vector3 bagPos)
    {
        // setting resets the tag to "Item", so it is overridden with "GetItem" afterwards; the
        // item is added when the motion ends.
        BagPos = bagPos;

        setting();

        gameObject.tag = "GetItem";
        bagGospeed = 12f;
        intoBag = true;

        SoundControl.ItemGet();
        Invoke("ItemGetMotionEnd", 0.5f);
    }


    public void ItemGet(Vector3 bagPos , bool run)
    {
        BagPos = bagPos;
        bagGospeed = 12f;

        gameObject.tag = "GetItem";
        canTouch = false;
        Indicator.SetActive(false);
        intoBag = true;
        // run selects the ending that deactivates without adding the item.
        if (run)
        {
            Invoke("ItemGetMotionEndRun", 0.5f);
        }
        else
        {
            Invoke("ItemGetMotionEnd", 0.5f);
        }
    }

    public void MiniManagerGet(Vector3 pos)
    {
        BagPos = pos;

        canTouch = false;
        // Moves at a slower 3 units per second and ends without adding the item.
        bagGospeed = 3f;
        intoBag = true;
        Indicator.SetActive(false);


        Invoke("ItemGetMotionEndRun", 0.5f);
    }

    void ItemGetMotionEndRun()
    {
        gameObject.SetActive(false);
        EnemyControl.ThrowItemCount--;
    }

    void ItemGetMotionEnd()
    {
        ItemData.Instance.addItem(1, itemType.ToString());
        gameObject.SetActive(false);
        EnemyControl.ThrowItemCount--;
    }
}
