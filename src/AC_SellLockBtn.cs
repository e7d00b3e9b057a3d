/*
 * Shows an accessory's sell lock: either the closed or the open lock-top image is shown, the base
 * image takes the shown image's color, and Locked keeps the chosen state.
 */
using UnityEngine;
using UnityEngine.UI;

public class AC_SellLockBtn : MonoBehaviour {

    public Image LockDown;
    public Image LockUpLocked;
    public Image LockUpUnLocked;

    public bool Locked = false;

    public void SetLocked(bool Lock)
    {

       Locked = Lock;

        if (Lock)
        {
            LockDown.color = LockUpLocked.color;
            LockUpLocked.gameObject.SetActive(true);
            LockUpUnLocked.gameObject.SetActive(false);
        }
        else
        {
            LockDown.color = LockUpUnLocked.color;
            LockUpLocked.gameObject.SetActive(false);
            LockUpUnLocked.gameObject.SetActive(true);
        }
    }
}
