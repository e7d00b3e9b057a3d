/*
 * Keeps the fairy-stone panel in step with the player's balance and its shop cells. Each enable
 * redraws the count, gives every FairyCell under CellContainer a type equal to its index and
 * redraws it, and listens for stone changes until disabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class FairyPanelControl : MonoBehaviour {
		public Text StoneAmountLabel;
		private int StoneAmount;
		private FairyCell[] cells;

		public GameObject CellContainer;

		public static FairyPanelControl current;

		private readonly string taxKey="taxNoti";
		void Awake()
		{
				current=this;
		}

		void OnEnable()
		{
				SetStoneAmount();
				SetScrollView();
				ShowTaxNotificate();
				VungleController.current.getGoldAmount();
				ItemData.FairyStoneAdded+=SetStoneAmount;
		}

		private void ShowTaxNotificate(){
	
				
			// The Korean tax notice appears only below app version 1.62; the seen flag is saved in
			// the OK callback, so it returns on each enable until OK is pressed.
			bool shownBefore=PlayerPrefsX.GetBool(taxKey);

			if(!shownBefore&&LocalizedString.currentLanguage==LocalizedString.Language.Korean
				   &&GameControl.Instance.CurrentVersion<1.62f){
							PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.TaxNotificate), LocalizedString.val(LocalizedString.TextKey.OK),
							()=>
									{
								PlayerPrefsX.SetBool(taxKey,true);
									});
			}
		}

		void OnDisable()
		{
				ItemData.FairyStoneAdded-=SetStoneAmount;
		}

		void SetStoneAmount()
		{
				StoneAmount=ItemData.CurrentFairyStone;
				StoneAmountLabel.text=StoneAmount.ToString();
		}

		void GetCell()
		{
				// Cells are looked up once and cached; children added later are not picked up.
				if(cells==null||cells.Length==0)
				{
						cells=CellContainer.GetComponentsInChildren<FairyCell>();
				}
		}

		public void SetScrollView()
		{
				GetCell();
				for(int i=0;i<cells.Length;i++)
				{
						FairyCell cell=cells[i];
						// Child order decides each cell's role, so the hierarchy must list cells
						// in FairyCellType order.
						cell.type=(FairyCell.FairyCellType)i;
						cell.SetCell();
				}
		}


}
