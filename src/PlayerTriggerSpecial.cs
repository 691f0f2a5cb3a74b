/*
 * Forwards marker hits to the mission: while its collider is enabled, a trigger entering with tag
 * "Marker" makes MissionBehavior check the destination. The first instance becomes Instance and
 * starts with its collider off.
 */
using UnityEngine;

public class PlayerTriggerSpecial : MonoBehaviour
{
	private static PlayerTriggerSpecial instance;
	public static PlayerTriggerSpecial Instance { get { return instance; } }
	private string debugTitle = "PlayerTriggerSpecial: ";
			
    void Awake(  )
    {    	
        if ( instance != null )
        {
            Destroy(gameObject);
            return;            
        }        
        instance = this;
        // Off at start, so destinations count only after _ActivateCollider; needs a Collider on
        // the same object.
        _DeactivateCollider();
    }    
	void Start(  )
	{		
	}
	void Update(  )
	{
	}
	
	void OnTriggerEnter( Collider collider )
	{		
		if ( MissionBehavior.Instance == null )
		{
			return;
		}
		if ( collider.tag != "Marker" )
		{
			return;
		}		
		if ( MissionBehavior.Instance != null )
		{
			MissionBehavior.Instance._CheckDestination(  );
		}
	}
	
	public void _ActivateCollider(  )
	{
		DebugManager.Log( debugTitle + "Ativou colisor especial para missoes" );
		GetComponent<Collider>().enabled = true;
	}	
	public void _DeactivateCollider(  )
	{
		DebugManager.Log( debugTitle + "Desativou colisor especial para missoes" );
		GetComponent<Collider>().enabled = false;
	}	
}
