/*
 * Runs the costume shop list. It shows the boss ticket balance with a pulse animation, keeps it
 * current through TournamentData.bossticketCountEvent while the object exists, and refreshes every
 * cell. Cells are found among CellContainer's children on first use. SetCells maps child position
 * i to enum value i, so the child order must follow the costume enum.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using DG.Tweening;

public class ManagerCostumeScrollView : MonoBehaviour {

	public static ManagerCostumeScrollView current;

	public GameObject CellContainer;

	/// <summary>
	/// Cached after the first lookup that finds any cells; looked up again while the cache is
	/// empty.
	/// </summary>
	public ManagerCostumeCell[] cells{
		get{
			if(_cells == null || _cells.Length == 0)
				_cells = CellContainer.GetComponentsInChildren<ManagerCostumeCell>();
			return _cells;
		}
	}
	ManagerCostumeCell[] _cells;

	void Awake(){
		current = this;
	}

	public Text BossTicketAmountText;
	public Transform TicketImg;

	void Start () {		
		Debug.Log ("BossTickets : " + TournamentData.BossTicket);
		setTicketCount ((int)TournamentData.BossTicket);
		// Subscribed here; OnDestroy unsubscribes.
		TournamentData.bossticketCountEvent += setTicketCount;
	}

	void OnDestroy () {
		TournamentData.bossticketCountEvent -= setTicketCount;
	}


	public void setTicketCount(int amount){
		BossTicketAmountText.text = amount.ToString ();
		// Grows to 1.2 over 0.3 s, then shrinks back to 1.0 over another 0.3 s.
		TicketImg.DOScale(1.2f,0.3f).SetEase(Ease.InOutExpo).OnComplete(()=>{
			TicketImg.DOScale(1.0f,0.3f).SetEase(Ease.InOutExpo);
		});
	}


	public void SetCells(){

		setTicketCount ((int)TournamentData.BossTicket);

		for (int i = 0; i < cells.Length; i++) {
			ManagerCostumeCell cell = cells [i];
			// Child i shows the costume whose enum value is i, so child 0 is nomal.
			ManagerCostumeData.ManagerCostume costume = (ManagerCostumeData.ManagerCostume)i;
			cell.SetCell (costume, false);
		}
	}
}
