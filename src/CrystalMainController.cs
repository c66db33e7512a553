/*
 * Shows or hides crystal display pieces, each tied to a shape ID, by whether a saved crystal entry
 * exists for that ID; the static instance lets other scripts call the refresh and activation
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CrystalPiece{
	public GameObject crystalPiece;
	public int shapeID;
}

public class CrystalMainController : MonoBehaviour {


	public static CrystalMainController instance;
	public Canvas crystalCanvas;
    public List<CrystalPiece> crystalPieces;
	
	void Awake () {
		instance = this;

        // Visibility rests on the entry's existence alone, not on its collectedCrystal value;
        // UpdateCrystalPieces repeats this same check when JumpToScene calls it.
        for (int i = 0; i < crystalPieces.Count; i++)
        {
            if (ES2.Exists("Crystal" + crystalPieces[i].shapeID + ".crystal"))
            {
                crystalPieces[i].crystalPiece.SetActive(true);
            }
            else
            {
                crystalPieces[i].crystalPiece.SetActive(false);
            }
        }
	}

    public void UpdateCrystalPieces()
    {
        for (int i = 0; i < crystalPieces.Count; i++)
        {
            if (ES2.Exists("Crystal" + crystalPieces[i].shapeID + ".crystal"))
            {
                crystalPieces[i].crystalPiece.SetActive(true);
            }
            else
            {
                crystalPieces[i].crystalPiece.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Only switches pieces on: every piece sharing the ID is enabled, and all others are left as
	/// they are.
	/// </summary>
	public void ActivateCrystalPiece(int shapeID)
	{
        for (int i = 0; i < crystalPieces.Count; i++)
        {
            if (crystalPieces[i].shapeID == shapeID)
            {
                crystalPieces[i].crystalPiece.SetActive(true);
            }
        }
	}
}
