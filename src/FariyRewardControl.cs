/*
 * Keeps a fairy gold pot growing and pays it out. While any fairies exist, an addCoin loop adds
 * gold to GameData.FairyRewardAmount every second and the panel shows the pot. GetRewardAmount
 * empties the pot into the player's gold in small steps, alongside a coin animation. Handlers are
 * attached to GameData and FairyAttackControl events in Start and removed in OnDestroy, and
 * FairyCountChanged shows or hides the panel and upgrade cell from the total fairy count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FariyRewardControl : MonoBehaviour
{
    public static event NowGetFairyGold getFairyGoldEvent;

    public GameObject FariyRewardObject;
    public GameObject FairyImage;

    public Text FairyCountText1;
    public Text FairyCountText2;
    public Text RewardGoldAmount;

    int FairyLv;

    long FariyGoldAmount;
    int FariyCount;
    int AddedFairyCount;

    public Transform EndPos;

    public GameObject FairyAttackUpgradeCell;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        GameData.fairyCountChanged += FairyCountChanged;
        GameData.fairyRewardAmountGoldChanged += FairyAmountChanged;
        GameData.fairyRewardLvChanged += FairyLvChanged;

        GameData.addedFairyEvent += FairyCountChanged;
        FairyAttackControl.fairyAttackEvent += FairyCountChanged;

        FairyCountChanged();

        // FairyCountChanged may already have started the action if it switched the panel on; the
        // restart in StartFariyAction keeps that from doubling the income.
        if (FariyCount + AddedFairyCount > 0)
        {
            FariyRewardObject.SetActive(true);
            StartFariyAction();
        }
        else
        {
            FariyRewardObject.SetActive(false);
        }

    }

    void OnDestroy()
    {
        GameData.fairyCountChanged -= FairyCountChanged;
        GameData.fairyRewardAmountGoldChanged -= FairyAmountChanged;
        GameData.fairyRewardLvChanged -= FairyLvChanged;

        GameData.addedFairyEvent -= FairyCountChanged;
        FairyAttackControl.fairyAttackEvent -= FairyCountChanged;
    }

    void StartFariyAction()
    {
        iTween.MoveTo(FairyImage, iTween.Hash("y", 20f, "time", 2f, "easetype", iTween.EaseType.easeInOutQuad,
                                              "looptype", iTween.LoopType.pingPong, "islocal", true));
        FairyLvChanged();
        FairyAmountChanged();
        // Started by name as a string; a running one is stopped first so only one accrues.
        StopCoroutine("addCoin");
        StartCoroutine("addCoin");
    }

    void FairyLvChanged()
    {
        FairyLv = GameData.FairyRewardLv;
    }

    void FairyAmountChanged()
    {
        FariyGoldAmount = GameData.FairyRewardAmount;        

        FairyLvChanged();        

        RewardGoldAmount.text = string.Format("{0:#,##0}", FariyGoldAmount);
    }

    void FairyCountChanged()
    {
        FariyCount = GameData.FairyCount;
        AddedFairyCount = GameData.AddedFairyCount;
        int totalFairy = FariyCount + AddedFairyCount;
        if (totalFairy > 0)
        {
            if (!FariyRewardObject.activeInHierarchy)
            {
                FariyRewardObject.SetActive(true);
                StartFariyAction();
            }

            if(FairyAttackUpgradeCell.activeInHierarchy == false)
            {
                FairyAttackUpgradeCell.SetActive(true);
            }
        }
        else
        {
            FariyRewardObject.SetActive(false);
            FairyAttackUpgradeCell.SetActive(false);
        }

        // Shows FairyAttackData.LeftFairycount rather than the total used for visibility above.
        string fairycount = FairyAttackData.LeftFairycount.ToString() + " x";
        FairyCountText1.text = fairycount;
        FairyCountText2.text = fairycount;

        FairyLvChanged();
    }

    IEnumerator addCoin()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);            

            int fairyCount = FairyAttackData.LeftFairycount;

            // With the fairygold accessory effect at 1, all fairies earn, not just the ones left.
            if (AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.fairygold) == 1)
            {
                fairyCount = GameData.FairyCount + GameData.AddedFairyCount;
            }

            // Example: 4 fairies, a base of 10 and level 2 add 80 to the pot each second.
            long addedAmount = fairyCount * UpgradeData.FairyRewardGoldBaseAmount * GameData.FairyRewardLv;
            GameData.FairyRewardAmount += addedAmount;
        }
    }
    bool earnFairyReward;
    int coinObjectAmount;
    long fairyamount;
    float effectTime;

    long addedGold;

    public void GetRewardAmount()
    {
        // Blocks repeat collecting for 3 seconds; ChangeEarningStatus then clears the flag and
        // raises the event with false.
        if (!earnFairyReward)
        {
            if (getFairyGoldEvent != null)
            {
                getFairyGoldEvent(true);
            }

            earnFairyReward = true;

            Invoke("ChangeEarningStatus", 3f);

            fairyamount = GameData.FairyRewardAmount;

            if (fairyamount > 0)
            {
                // The pot is zeroed at once and the amount is carried in fairyamount, so gold
                // earned during the payout starts a new pot.
                GameData.FairyRewardAmount = 0;

                // One coin per 5 gold, clamped to 1..25; for example, 1000 gold gives 25 coins.
                coinObjectAmount = (int)(fairyamount / 5);

                if (coinObjectAmount < 1)
                {
                    coinObjectAmount = 1;
                }
                if (coinObjectAmount > 25)
                {
                    coinObjectAmount = 25;
                }

                effectTime = 0.05f * coinObjectAmount;

                // Works out to about fairyamount divided by the coin count per step: 1000 gold
                // over 25 coins gives 1000 / 1.25 * 0.05, about 40 per 0.05 s step.
                addedGold = (long)(fairyamount / effectTime * 0.05f);

                StartCoroutine(coinEffect());
                StartCoroutine(AddGold());
            }
        }
    }

    void ChangeEarningStatus()
    {        
        earnFairyReward = false;

        if (getFairyGoldEvent != null)
        {
            getFairyGoldEvent(false);
        }
    }


    IEnumerator AddGold()
    {
        yield return new WaitForSeconds(1.0f);

        // Pays whole steps while more than one step remains, then pays the remainder below; with
        // 1000 and a step of 40, that is 24 steps and a final 40.
        while(fairyamount > addedGold)
        {
            yield return new WaitForSeconds(0.05f);
            
            ItemData.AddGold(addedGold);
            fairyamount -= addedGold;
        }

        if (fairyamount <= addedGold)
        {
            ItemData.AddGold(fairyamount);
            fairyamount = 0;
            Debug.Log("AddGoldEnd");
        }
    }

    IEnumerator coinEffect()
    {
        while (coinObjectAmount > 0)
        {
            yield return new WaitForSeconds(0.05f);

            // One pooled coin every 0.05 s, so the animation lasts effectTime.
            CoinPool.getCoin();

            coinObjectAmount--;
        }
    }

    /// <summary>
    /// Receives true when collecting starts and false when the 3-second lock ends.
    /// </summary>
    public delegate void NowGetFairyGold(bool get);
}
