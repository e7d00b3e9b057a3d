/*
 * Runs a recurring in-game payout: a countdown kept in SaveData survives restarts and ticks down
 * while this component runs. On reaching zero it grants a random number of fairy stones, resets
 * the countdown and starts again only after the player closes the popup.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class PaymentData : MonoBehaviour {


    public static PaymentData current;
    static readonly string daily_key = "dailyPayment";
    static readonly string payment_key = "payment";

    /// <summary>
    /// 1440 ticks at one tick per 10 seconds is 14400 seconds of running time.
    /// </summary>
    static readonly int DailyInterval = 24 * 60;

    void Awake()
    {

        current = this;
    }
	// Use this for initialization
	void Start ()
    {
        DailyPay();

    }


	
	// Update is called once per frame
	void Update ()
    {
        
	}


    public static int DailyPayTime
    {

        get{
            int value = DailyInterval;

            if (SaveData.data[payment_key][daily_key] != null)
            {
                value = SaveData.data[payment_key][daily_key].AsInt;
            }

            return value;
        }

        set{

            SaveData.data[payment_key][daily_key] = value.ToString();
            SaveData.save();
        }
    }


    void DailyPay()
    {
        // Start and the popup's OK callback both come through here, so each new countdown begins
        // one second after either.
        Invoke("CheckPayment",1f);
    }

    void CheckPayment()
    {
       
            StartCoroutine(CountDown());
        
    }

    IEnumerator CountDown()
    {
        while (DailyPayTime > 0)
        {
            yield return new WaitForSeconds(10f);
            DailyPayTime--;


        }


        if (DailyPayTime <= 0)
        {
            // Random.Range with int arguments excludes the maximum, so the grant is 7 to 14
            // stones.
            int rand = Random.Range(7, 15); 

            string title = LocalizedString.val(LocalizedString.TextKey.Congratulation);

            string foramt = LocalizedString.val(LocalizedString.TextKey.Payment);

            string news = string.Format(foramt, rand);
                    

            ItemData.AddFairyStone(rand);

            DailyPayTime = DailyInterval;

                    PopUpControl.Show(title, news, LocalizedString.val(LocalizedString.TextKey.OK),
                        DailyPay);
        }

       
    }
}
