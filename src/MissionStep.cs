/*
 * Holds a mission step as plain serialized data with no methods of its own, so every effect it
 * names is carried out by the code that reads it. The fields are grouped by what they touch: the
 * HUD, the marker and camera, the player, created objects, team mates and dogs, vehicles, injured
 * NPCs and the stretcher, and the chopper. Every bool starts false and every list starts empty.
 * Apart from the -1 text numbers, _camCabinet and _makePlayerLookTo, a fresh step sets nothing
 * beyond its action.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One step of a mission, filled in the inspector of the mission prefab (MissionBehavior.missionSteps).
/// The step waits for _actionNeeded; the other fields say what happens when the step begins.
/// Text numbers are indexes into the mission's own texts, -1 meaning none.
/// </summary>
[System.Serializable]
public class MissionStep
{
    public string designerDescription = "";
    public _MissionActions _actionNeeded;
    /// <summary>
    /// Starts as an empty list, like every list in this class, so a step built in code never holds
    /// a null list.
    /// </summary>
    public List<_PlayerProhibitedActions> _prohibitedActions = new List<_PlayerProhibitedActions>();

    // HUD
    public int _textInstructionsNumber = -1;
    /// <summary>
    /// Two separate text numbers, each -1 by default, so a new step shows neither paused message
    /// until one is set.
    /// </summary>
    public int _showPausedPlayerHudMsg = -1;
    public int _show2PausedPlayerHudMsg = -1;
    public bool _secondPausedMsgPlayed;
    public bool showHintTexture;
    public bool _removeHintSymbolAtStepStart;
    public bool _hintSymbol_item3_isON;
    /// <summary>
    /// The siren on and off hints are independent flags, and nothing in this class stops both from
    /// being true at once.
    /// </summary>
    public bool _sendHintSirenOn;
    public bool _sendHintSirenOff;
    public bool _hintSirenOn_isON;
    public bool _hintSirenOff_isON;
    public bool _hintSirenLightsOn_isON;
    public bool _hintSirenLightsOff_isON;

    // Marker and camera
    public Transform _destinyMarker;
    public bool _setMarkerBig;
    public bool _delayShowingMarker;
    public bool _destroyFakeMarkers;
    public List<MissionStepFakeMarkers> _fakeMarkersCreate = new List<MissionStepFakeMarkers>();
    /// <summary>
    /// Defaults to 1, not to -1 like the text numbers above.
    /// </summary>
    public int _camCabinet = 1;
    public bool _resetMainCameraPosRot;
    public bool _makeCameraShake;
    public List<MissionStepLockPlayerLook> _lockPlayerLook = new List<MissionStepLockPlayerLook>();
    public List<MissionStepDayAspects> _changeDayAspects = new List<MissionStepDayAspects>();

    // Player
    public bool _forcePlayerUnequipAllItems;
    public bool _autoEquipGear;
    public bool _autoEquipGearQUICK;
    public bool _hideMainPlayerRender;
    public bool _showFakePlayerRender;
    public _TeamMateID _makePlayerLookTo = _TeamMateID.nobody;

    // Objects created
    public GameObject _actionObject;
    public GameObject _camMissionCutScene;
    public List<GameObject> _jokersObjsToCreate = new List<GameObject>();
    public bool _showAcidentScene;
    public bool _forceDestroyNpcCutsceneScripts;

    // Team mates and dogs
    public List<MissionStepTeamMateGear> _teamMatesSetGear = new List<MissionStepTeamMateGear>();
    public List<MissionStepTeamMateToVehicle> _teamMatesToVehicles = new List<MissionStepTeamMateToVehicle>();
    public List<MissionStepTeamMateOffVehicle> _teamMatesOffVehicles = new List<MissionStepTeamMateOffVehicle>();
    public List<MissionStepTeamMateAsDriver> _teamMatesAsDrivers = new List<MissionStepTeamMateAsDriver>();
    public List<MissionStepTeamMateRepos> _teamMatesToRepos = new List<MissionStepTeamMateRepos>();
    public List<MissionStepTeamMateWaypoints> _teamMatesWaypoints = new List<MissionStepTeamMateWaypoints>();
    public List<MissionStepTeamMateHide> _teamMatesToHide = new List<MissionStepTeamMateHide>();
    public List<MissionStepDogAction> _dogsActions = new List<MissionStepDogAction>();

    // Vehicles
    public List<MissionStepVehicleRepos> _vehiclesToRepos = new List<MissionStepVehicleRepos>();
    public List<MissionStepVehicleAiWaypoints> _vehiclesAiWaypoints = new List<MissionStepVehicleAiWaypoints>();
    public List<MissionStepVehicleAiSiren> _vehiclesAiForceSirens = new List<MissionStepVehicleAiSiren>();
    /// <summary>
    /// Opening and closing are separate flags here, as with the chopper doors below, and this class
    /// does not prevent both from being set.
    /// </summary>
    public bool _forceOpenTrackedRearDoor;
    public bool _forceCloseTrackedRearDoor;

    // Injured NPCs and stretcher
    public List<MissionStepInjuredNewAnim> _newAnimsForInjureds = new List<MissionStepInjuredNewAnim>();
    public List<MissionStepInjuredReCreate> _newPosToReCreateInjuredNPC = new List<MissionStepInjuredReCreate>();
    public bool _destroyNPCInjuredOnScene;
    public bool _deleteSpecificObjFromInjured;
    public bool _destroyStretcherOnScene;

    // Chopper
    public List<MissionStepChopperWinch> _chopperWinch = new List<MissionStepChopperWinch>();
    public List<MissionStepChopperPlayerOnWinch> _chopperPlayerOnWinch = new List<MissionStepChopperPlayerOnWinch>();
    public List<MissionStepPlayerOutOfChopper> _playerOutOfChopperRunning = new List<MissionStepPlayerOutOfChopper>();
    public List<MissionStepTeamMateFakePilot> _teamMatesFakePilotingChopper = new List<MissionStepTeamMateFakePilot>();
    public bool _camFollowChopperWinch;
    public bool _chopperShowInjuredOnWinch;
    public bool _chopperShowInjuredInside;
    public bool _chopperForceStopWinchActions;
    public bool _chopperTurnOnLight;
    public bool _chopperForceOpenWinchDoor;
    public bool _chopperForceCloseWinchDoor;
    public bool _chopperOpenRearDoor;
    public bool _chopperCloseRearDoor;
    public bool _chopperHoldInAir;
}
