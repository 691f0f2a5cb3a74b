/*
 * Moves a singleton cut-scene camera rig along a chain of waypoint transforms while aiming the
 * game camera at one chosen character or vehicle. Start picks the first waypoint and switches
 * CameraManager into mission cut-scene mode. It then calls _StartMoving, at once or after a delay,
 * which snaps the rig onto that waypoint and unlocks the per-frame follow. Each frame
 * _HandleFollow turns the rig toward the waypoint, resolves _lastTarget, aims CameraManager's
 * camera at it and pushes the rig forward. Reaching the last waypoint ends in _KillObject.
 */
using UnityEngine;

public class MissionCamCutScene : MonoBehaviour
{
	string debugTitle = "MissionCamCutScene: ";

    //PUBLIC
    public bool _delayInvoke = true;
    public float _delayOnDestroy = 0;
    public bool _makeFadeIn = false;

    bool _started = false;                          //para poder começar andando
    Transform _cameraToMove = null;                 //camera q se move
    public Transform[] _objsToFollow = null;        //Objetivos para seguir

    public Transform _currentTarget = null;         //alvo atual
    int _targetNr = 0;
    /// <summary>
    /// Distance in world units under which the rig counts as having reached _currentTarget. With
    /// _moveSpeed 2 at 60 frames per second one step is about 0.033 units, so the rig cannot step
    /// over this radius in a single frame.
    /// </summary>
    float _targetDistanceCheck = 0.5f;              //para saber qnd mudar proximo alvo

    public Transform _localTarget = null;           //SE O ALMO TIVER POS DETERMINADA
    public _TeamMateID _targetCharacter = _TeamMateID.player;       //se o alvo for um personagem, será alvo o PlayerLock do mesmo
    public float _moveSpeed = 2f;               // The speed to move
    public float _rotateSpeed = 5f;             // The speed to rotate
    public bool _lookToTeamMateFace = false;       //Faz a cam olhar para o rosto do teammate selecionado aqui

    public bool _forceCamToCutSceneWhenFinish = false;  //forca a camera ficar no script e aponatar para o alvo
    public Transform _lastTarget;
    /// <summary>
    /// The first instance keeps the static slot; any later one destroys its own GameObject and
    /// returns, leaving instance pointing at the first.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else { instance = this; }
    }

    private static MissionCamCutScene instance;
    public static MissionCamCutScene Instance
    {
        get { return instance; }
    }

    // Use this for initialization
    void Start()
    {
        if (_makeFadeIn == true)
        {
            MainManager.Instance._FadeInQuickThenSlowOut();
        }

        // Waypoints take priority. Only with an empty _objsToFollow does _lookToTeamMateFace pick
        // a teammate's lock-cam transform: slot 0 for mission3_Woman, 1 for Karl, 2 for Sepp, and
        // the seated transform of slot 1 for KarlSit. Any other id keeps the inspector's
        // _currentTarget.
        if (_objsToFollow.Length > 0)
        {
            _currentTarget = _objsToFollow[0];
        }
        else if (_lookToTeamMateFace == true)           //pega cam do personagem puro
        {
            if (_targetCharacter == _TeamMateID.mission3_Woman)
            {
                _currentTarget = MissionBehavior.Instance.teamMatesInMission[0].GetComponent<NpcTeamMateController>()._lockCamPosition;
            }
            else if (_targetCharacter == _TeamMateID.teamMate2_Karl)
            {
                _currentTarget = MissionBehavior.Instance.teamMatesInMission[1].GetComponent<NpcTeamMateController>()._lockCamPosition;
            }
            else if (_targetCharacter == _TeamMateID.teamMate3_Sepp)
            {
                _currentTarget = MissionBehavior.Instance.teamMatesInMission[2].GetComponent<NpcTeamMateController>()._lockCamPosition;
            }
            else if (_targetCharacter == _TeamMateID.teamMate2_KarlSit)
            {
                _currentTarget = MissionBehavior.Instance.teamMatesInMission[1].GetComponent<NpcTeamMateController>()._lockCamPositionSIT;
            }
        }

        // The rig that is snapped and translated is CameraManager's own transform, captured once
        // here. Aiming later goes through its _cameraTransform field instead.
        _cameraToMove = CameraManager.Instance.transform;
        CameraManager.Instance._SetCamForMissionCutScene();     //muda pra camera da missao

        CameraFX.Instance._DisableDoFOnly();

        if (_delayInvoke == true)
        {
            // A zero delay is raised to one second, so with _delayInvoke set the move never starts
            // on the first frame.
            if (_delayStart == 0)
            {
                _delayStart = 1;
            }

            Invoke("_StartMoving", _delayStart);
        }
        else
        {
            _StartMoving();
        }
    }

    void Update()
    {
        _HandleFollow();
    }

    /// <summary>
    /// The first rig pose copies both the position and the rotation of the waypoint. _canMove opens
    /// rotation and aiming in _HandleFollow, and _started also allows forward translation.
    /// </summary>
    void _StartMoving()
    {
        //salto para a posição inicial e aponta pra ela tb
        _cameraToMove.position = _currentTarget.position;
        _cameraToMove.rotation = _currentTarget.rotation;

        _canMove = true;
        _started = true;
    }

    public bool _useSmoothCam = false;
    public bool _canMove = false;                          //player pode mudar direção dps de um tempo
    public float _delayStart = 0f;
    public bool _forceUpdatePositionUntilDestroy = false;

    void _HandleFollow()
    {
        if (_canMove == false)
        {
            return;
        }

        if (_currentTarget == null)
        {
            return;
        }

        // LookAt faces the waypoint's position, so the forward Translate below heads straight at
        // it. The smooth branch blends toward the waypoint's rotation instead, by about a sixtieth
        // of the remaining angle per frame at 60 frames per second.
        if (_useSmoothCam == false)
        {
            _cameraToMove.LookAt(_currentTarget);
        }
        else
        {
            //smooth
            _cameraToMove.rotation = Quaternion.Slerp(_cameraToMove.rotation, _currentTarget.rotation, 1f * Time.deltaTime);
        }


        // Resolution, aiming and translation run only while MissionBehavior exists. Teammates map
        // to teamMatesInMission slots 0 to 4 in the order woman, Karl, Sepp, dog1, dog2. A
        // requested stretcher or vehicle whose singleton is missing destroys this cut-scene.
        if (MissionBehavior.Instance != null)
        {
            if (_targetCharacter == _TeamMateID.player)
            {
                _lastTarget = PlayerController.Instance._camCutScene;
            }
            else if (_targetCharacter == _TeamMateID.mission3_Woman)
            {
                _lastTarget = MissionBehavior.Instance.teamMatesInMission[0].GetComponent<NpcTeamMateController>()._camCutScene;
            }
            else if (_targetCharacter == _TeamMateID.teamMate2_Karl)
            {
                _lastTarget = MissionBehavior.Instance.teamMatesInMission[1].GetComponent<NpcTeamMateController>()._camCutScene;
            }
            else if (_targetCharacter == _TeamMateID.teamMate3_Sepp)
            {
                _lastTarget = MissionBehavior.Instance.teamMatesInMission[2].GetComponent<NpcTeamMateController>()._camCutScene;
            }
            else if (_targetCharacter == _TeamMateID.dog1)
            {
                _lastTarget = MissionBehavior.Instance.teamMatesInMission[3].GetComponent<NpcTeamMateController>()._camCutScene;
            }
            else if (_targetCharacter == _TeamMateID.dog2)
            {
                _lastTarget = MissionBehavior.Instance.teamMatesInMission[4].GetComponent<NpcTeamMateController>()._camCutScene;
            }
            else if (_targetCharacter == _TeamMateID.strecherOnScene && NpcStretcher.Instance != null)
            {
                _lastTarget = NpcStretcher.Instance.transform;
            }
            else if (_targetCharacter == _TeamMateID.chopper && VehicleChopper.Instance != null)
            {
                _lastTarget = VehicleChopper.Instance.transform;
            }
            else if (_targetCharacter == _TeamMateID.atv && VehicleATV.Instance != null)
            {
                _lastTarget = VehicleATV.Instance.transform;
            }
            else if (_targetCharacter == _TeamMateID.snowMobile && VehicleSnowMobile.Instance != null)
            {
                _lastTarget = VehicleSnowMobile.Instance.transform;
            }
            else if (_targetCharacter == _TeamMateID.tracker && VehicleTracked.Instance != null)
            {
                _lastTarget = VehicleTracked.Instance.transform;
            }
            else if (_targetCharacter == _TeamMateID.strecherOnScene && NpcStretcher.Instance == null ||
                     _targetCharacter == _TeamMateID.chopper && VehicleChopper.Instance == null ||
                     _targetCharacter == _TeamMateID.atv && VehicleATV.Instance == null ||
                     _targetCharacter == _TeamMateID.snowMobile && VehicleSnowMobile.Instance == null ||
                     _targetCharacter == _TeamMateID.tracker && VehicleTracked.Instance == null)
            {
                //O ALVO pra cam nao existe, destroi
                Destroy(gameObject);
                return;
            }
            else if (_targetCharacter == _TeamMateID.fakePlayerForCutScene)
            {
                if (PlayerCutSceneControl.Instance != null)
                {
                    _lastTarget = PlayerCutSceneControl.Instance.transform;
                }
            }
            else if (_targetCharacter == _TeamMateID.fakeChopper)
            {
                if (VehicleChopperCutScene.Instance != null)
                {
                    _lastTarget = VehicleChopperCutScene.Instance.transform;
                }
            }
            else if (_targetCharacter == _TeamMateID.localTarget)
            {
                if (_localTarget == null)
                {
                    DebugManager.LogError(debugTitle + "NAO TEM O ALVO PARA MIRAR LOCALMENTE");
                }

                _lastTarget = _localTarget;
            }
            else if (_targetCharacter == _TeamMateID.injuredNpc)
            {
                _lastTarget = MissionBehavior.Instance.injuredNpcsInMission[0].transform;
            }
            else if (_targetCharacter == _TeamMateID.teamMate2_KarlSit)
            {
                _lastTarget = VehicleChopper.Instance.transform;
            }

            //atualiza cam
            if (_useSmoothCam == false)
            {
                // _lastTarget is re-resolved every frame, so a moving target stays followed.
                CameraManager.Instance._cameraTransform.LookAt(_lastTarget);
            }
            else
            {
                //mais suave
                CameraManager.Instance._cameraTransform.rotation = Quaternion.Slerp(CameraManager.Instance._cameraTransform.rotation, _lastTarget.rotation, 1f * Time.deltaTime);
            }

            // When pinned to the current waypoint each frame, the rig is always within range after
            // the small step below. The path then advances one waypoint per frame.
            if (_forceUpdatePositionUntilDestroy == true)
            {
                CameraManager.Instance.transform.position = _currentTarget.position;
            }

            if (_started == false)
            {
                return;
            }

            // Translate works in local space by default, so the rig moves along its own forward
            // axis by _moveSpeed units per second.
            _cameraToMove.Translate(Vector3.forward * _moveSpeed * Time.deltaTime);
        }

        // Example with three waypoints: _StartMoving places the rig on waypoint 0, so the first
        // check finds distance 0 and switches to waypoint 1. The rig then travels until it is
        // within 0.5 of waypoint 1, switches to waypoint 2, and finishes on reaching it. One
        // waypoint, or an empty list, finishes on the first frame.
        if (Vector3.Distance(_cameraToMove.position, _currentTarget.position) <= _targetDistanceCheck)
        {
            _targetNr++;        //proxima div

            if (_targetNr >= _objsToFollow.Length)
            {
                //FINALIZA
                _started = false;

                // With a positive delay the rig stays parked until _KillObject fires; otherwise
                // the object is killed at once.
                if (_delayOnDestroy > 0)
                {
                    Invoke("_KillObject", _delayOnDestroy);
                }
                else
                {
                    _currentTarget = null;
                    _KillObject();
                }
            }
            else
            {
                _currentTarget = _objsToFollow[_targetNr];

                if (_objsToFollow[_targetNr] == null)
                {
                    DebugManager.LogError("FALTANDO POSICAO PARA CAM CTUSCENE");
                }
            }
        }
    }

    /// <summary>
    /// MissionChat._FinishChat also calls this when its _destroyCamCutScene flag is set.
    /// </summary>
    public void _KillObject()
    {
        if (_forceCamToCutSceneWhenFinish == true)
        {
            // The handed-over view is the last waypoint when any exist; with four waypoints that
            // is _objsToFollow[3].
            CameraManager.Instance._SetCamForCutScenes(_objsToFollow.Length > 0 ? _objsToFollow[_objsToFollow.Length - 1] : _currentTarget);
        }

        Destroy(gameObject);
    }
}
