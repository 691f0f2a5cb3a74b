/*
 * Controls a single sled cart that a hinge joint hitches to the snowmobile. Awake keeps the first
 * instance as Instance, destroys any later copy, and resets the survivor to detached with mass 60.
 * _ConnectToSnowMobile snaps the sled to the given mount, links the joint and raises the mass to
 * 200 one second later. _DisconnectFromVehicle unlinks the joint and shifts the anchor. Snow
 * emission follows the snowmobile's ambience flag while it has a stretcher and its engine runs.
 */
using UnityEngine;

public class VehicleCartSnow : MonoBehaviour
{
	private static VehicleCartSnow instance;

	public Transform centerOfMass;

	[SerializeField]
	private VehicleInteractionType myVehicleType;

	public HingeJoint jointToConnect;

	public bool _stretcherIsConnected;

	[SerializeField]
	private Transform npcInjuredPosition;

	public VehicleInteractionType _interactionType;

	[SerializeField]
	private GameObject blanketGraphic;

	[SerializeField]
	private ParticleSystem[] particles_Snow;

	[SerializeField]
	private Vector3 fixConnectPos = new Vector3(0f, 0f, -0.2f);

	public Transform _lookLockTargetPlayer;

	private string debugTitle = "VehicleCartSnow: ";

	public static VehicleCartSnow Instance => instance;

	private void Awake()
	{
		if (instance != null)
		{
			DebugManager.Log("JA EXISTE UM VEICULO CRIADO IGUAL A ESTE " + base.transform.name);
			Object.Destroy(base.gameObject);
		}
		else
		{
			instance = this;
			_RESET();
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		_Handle_Particles();
	}

	public void _RESET()
	{
		// As with the ATV cart, the centre of mass comes from the marker's localPosition, so the
		// marker should be a direct child of the rigidbody.
		base.GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
		_DisconnectFromVehicle();
		_BlanketGraphic_Toogle(value: false);
		_Particles_SnowToogle(value: false);
		// The mass is set after disconnecting, so a reset always leaves the sled at 60.
		_ChangeMass_Disconnected();
	}

	public void _ConnectToSnowMobile(Transform setPos, Rigidbody vehicle)
	{
		jointToConnect.anchor = new Vector3(0f, 0f, 0f);
		Vector3 connectOffset = base.transform.TransformDirection(fixConnectPos);
		// The offset uses the sled's orientation before the rotation copy. The 0.54 lift raises it
		// above the mount point.
		base.transform.position = setPos.position + new Vector3(0f, 0.54f, 0f) + connectOffset;
		base.transform.rotation = setPos.rotation;
		jointToConnect.connectedBody = vehicle;
		_stretcherIsConnected = true;
		// The mass is changed from 60 to 200 one second after the joint links.
		Invoke("_ChangeMass_Connected", 1f);
	}

	public void _DisconnectFromVehicle()
	{
		// The anchor moves to +0.2 on Z when detached and returns to zero on connect.
		jointToConnect.anchor = new Vector3(0f, 0f, 0.2f);
		jointToConnect.connectedBody = null;
		_stretcherIsConnected = false;
	}

	public Transform _getFrontSeatPosition => myVehicleType._frontPassengerPosition;

	public Transform _getInjuredNpcPosition => npcInjuredPosition;

	public Transform _getPlayerBackPosition => myVehicleType._playerBackPosition;

	public void _BlanketGraphic_Toogle(bool value)
	{
		blanketGraphic.SetActive(value);
	}

	public void _ChangeMass_Connected()
	{
		base.GetComponent<Rigidbody>().mass = 200f;
	}

	public void _ChangeMass_Disconnected()
	{
		base.GetComponent<Rigidbody>().mass = 60f;
	}

	private void _Handle_Particles()
	{
		// This reads VehicleSnowMobile.Instance every frame. While its engine is off, the current
		// emission state stays unchanged.
		if (VehicleSnowMobile.Instance._hasStretcherConnected)
		{
			if (!VehicleSnowMobile.Instance.engineON)
			{
				return;
			}
			if (VehicleSnowMobile.Instance._ambienceParticlesON)
			{
				_Particles_SnowToogle(value: true);
			}
			else
			{
				_Particles_SnowToogle(value: false);
			}
		}
	}

	private void _Particles_SnowToogle(bool value)
	{
		// Emission is only toggled when the first system differs, so the array must hold at least
		// one entry.
		if (particles_Snow[0].enableEmission != value)
		{
			for (int i = 0; i < particles_Snow.Length; i++)
			{
				particles_Snow[i].enableEmission = value;
			}
		}
	}
}
