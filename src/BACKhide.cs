/*
 * Each frame, gathers every object tagged "cliff" into a kept list, sorts it nearest-first from
 * this object, and sets each cliff's Hideobjects.hideme so that only the nearest ones keep their
 * first child active. The steps must run in this order: refresh, then sort, then pick by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class BACKhide : MonoBehaviour
{
    //List for cliffs
    public List<Transform> cliffs;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    getCLIFSintoLIST();
    SortTargetdByDistance();
    distantCLIFFS();
    }

    void getCLIFSintoLIST() 
    {
    // Destroyed cliffs compare equal to null under Unity's object equality, so they are dropped
    // before sorting or indexing.
    cliffs.RemoveAll(cliff => cliff == null);
    var CliffObjects = GameObject.FindGameObjectsWithTag("cliff");
 
        foreach (var cliffsObject in CliffObjects)
        {
            // The list is kept between frames, so this check stops the same cliff being added
            // again.
            if(!cliffs.Contains(cliffsObject.transform))
            {
            cliffs.Add(cliffsObject.transform);
            }
        }
    }
    void SortTargetdByDistance()
    {
    cliffs.Sort(delegate(Transform t1, Transform t2){
	    // Ascending distance from this object, so index 0 is the nearest cliff.
	    return Vector3.Distance(t1.position, transform.position).CompareTo(Vector3.Distance(t2.position, transform.position));
		});
    }


    void distantCLIFFS()
    {
        // With one cliff or none, no flag changes and a lone cliff keeps its previous hideme.
        if(cliffs.Count>1) 
        {
         foreach (var selectedCliffR in cliffs)
            {
            //hide the not selected ones
                if(selectedCliffR != cliffs[0] || selectedCliffR != cliffs[1] || selectedCliffR != cliffs[2] || selectedCliffR != cliffs[3] || selectedCliffR != cliffs[4] || selectedCliffR != cliffs[5] || selectedCliffR != cliffs[6] || selectedCliffR != cliffs[7] || selectedCliffR != cliffs[8] || selectedCliffR != cliffs[9] || selectedCliffR != cliffs[10] || selectedCliffR != cliffs[11] || selectedCliffR != cliffs[12] || selectedCliffR != cliffs[13] || selectedCliffR != cliffs[14] || selectedCliffR != cliffs[15] || selectedCliffR != cliffs[16] || selectedCliffR != cliffs[17] || selectedCliffR != cliffs[18] || selectedCliffR != cliffs[19])
                {
                    // For a list with no repeated entries this test is true for every cliff, so
                    // each first gets hideme false, which makes Hideobjects switch its child off
                    // about a second later.
                    if(selectedCliffR.gameObject.GetComponent<Hideobjects>() != null)
                    {
                    selectedCliffR.gameObject.GetComponent<Hideobjects>().hideme = false;
                    }
                }

                // Evaluation stops at the matching index, so only indices 0 to 19 get hideme true;
                // with 25 cliffs, indices 20 to 24 stay false.
                if(selectedCliffR == cliffs[0] || selectedCliffR == cliffs[1] || selectedCliffR == cliffs[2] || selectedCliffR == cliffs[3] || selectedCliffR == cliffs[4] || selectedCliffR == cliffs[5] || selectedCliffR == cliffs[6] || selectedCliffR == cliffs[7] || selectedCliffR == cliffs[8] || selectedCliffR == cliffs[9] || selectedCliffR == cliffs[10] || selectedCliffR == cliffs[11] || selectedCliffR == cliffs[12] || selectedCliffR == cliffs[13] || selectedCliffR == cliffs[14] || selectedCliffR == cliffs[15] || selectedCliffR == cliffs[16] || selectedCliffR == cliffs[17] || selectedCliffR == cliffs[18] || selectedCliffR == cliffs[19])
                {
                    if(selectedCliffR.gameObject.GetComponent<Hideobjects>() != null)
                    {
                    selectedCliffR.gameObject.GetComponent<Hideobjects>().hideme = true;
                    }
                }
            }
        }
    }
}
