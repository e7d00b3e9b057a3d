/*
 * Stores the two consent toggles in GameData; turning one on while the other is already set closes
 * the policy panel, whichever comes second. Turning a toggle off only clears its own flag.
 */
using UnityEngine;
using UnityEngine.UI;
public class PolicyControl : MonoBehaviour {

		public Toggle PolicyOK;
		public Toggle PrivacyOK;
		public GameObject PolicyObject;

		public void closeBtn()
		{
				PolicyObject.SetActive(false);
		}

		public void ShowPolicy()
		{
				PolicyObject.SetActive(true);
		}

		public void policy(bool ok)
		{
				GameData.policyok=ok;
				if(ok&&GameData.privacyok)
				{
						closeBtn();
				}
		}
		
		public void privacy(bool ok)
		{
				GameData.privacyok=ok;
				if(ok&&GameData.policyok)
				{
						closeBtn();
				}
		}
}
