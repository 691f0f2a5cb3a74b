using UnityEngine;

// The models shown in the character's hands for one _ItemType (list index = item number)
[System.Serializable]
public class ItemVisual
{
    public GameObject[] itemVisualObj = new GameObject[0];
}
