/*
 * Tints the star image with one of two inspector colors to show whether an accessory is a
 * favorite.
 */
using UnityEngine;
using UnityEngine.UI;

public class AC_FavoriteBtn : MonoBehaviour {

    public Image StarImage;
    public Color selectedColor;
    public Color unSelectedColor;

	public void SetBtn (bool favorite)
    {
		if(favorite)
        {
            StarImage.color = selectedColor;
        }
        else
        {
            StarImage.color = unSelectedColor;
        }
	}
}
