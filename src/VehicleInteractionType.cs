/*
 * Holds one vehicle's type and its seat, exit and repositioning points as serialized Transforms
 * assigned on the object. Each one is exposed through a read-only property. The properties have no
 * setters, so other scripts cannot swap a field for a different object through them.
 */
using UnityEngine;
using UnityEngine.Events;

public class VehicleInteractionType : MonoBehaviour
{
    [SerializeField] _VehicleType vehicleType;

    [SerializeField] Transform driverPosition;
    [SerializeField] Transform exitPosition;
    [SerializeField] Transform frontPassengerPosition;
    [SerializeField] Transform[] backPassengerPositions;
    [SerializeField] Transform putInjuredPosition;
    [SerializeField] Transform jokerPosition;

    [SerializeField] Transform[] exitBackPassengers;

    [SerializeField] Transform playerBackPosition;
    [SerializeField] Transform playerDriverPosition;

    [SerializeField] Transform[] reposNpcPos;

    [SerializeField] Transform rearDoorExitPos;


    public _VehicleType _vehicleType
    {
        get { return vehicleType; }
    }

    public Transform _driverPosition
    {
        get { return driverPosition; }
    }
    public Transform _exitPosition
    {
        get { return exitPosition; }
    }
    public Transform _frontPassengerPosition
    {
        get { return frontPassengerPosition; }
    }
    /// <summary>
    /// The array properties return the stored array itself, not a copy, so callers can still change
    /// its elements.
    /// </summary>
    public Transform[] _backPassengerPositions
    {
        get { return backPassengerPositions; }
    }
    public Transform _putInjuredPosition
    {
        get { return putInjuredPosition; }
    }
    public Transform _jokerPosition
    {
        get { return jokerPosition; }
    }
    public Transform[] _exitBackPassengers
    {
        get { return exitBackPassengers; }
    }
    public Transform _playerBackPosition
    {
        get { return playerBackPosition; }
    }
    public Transform _playerDriverPosition
    {
        get { return playerDriverPosition; }
    }
    public Transform[] _reposNpcPos
    {
        get { return reposNpcPos; }
    }
    public Transform _rearDoorExitPos
    {
        get { return rearDoorExitPos; }
    }


}
