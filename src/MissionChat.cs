using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MissionChat : MonoBehaviour
{
    private static MissionChat instance;
    public static MissionChat Instance
    {
        get { return instance; }
    }

    //PUBLIC
    public bool chatRunning = true;             //O CHAT TA RODANDO
    public float _minTimeToRead = 2f;           //por padrao nao tem tempo, mas deixa esse tempo valendo aqui antes de permitir apertar pra fechar o chat

    public GameObject DialogSystem;
    public GameObject DialogContent;
    public Text DialogText;
    public GUISkin guiSkin;            //skin da caixa de texto NAO USADO POR ENQUANTO

    public int _chatTextNumber;         //textos proprios para serem exibidos se o numero for >=0
    public string characterName;            //nome do personagem falando
    private string _chatText;                   //texto a ser exibido para o jogador

    public Transform cameraPosition;        //camera no gameplay
    public float delayChatText;             //delay para o começo do chat
    public List<_TeamMateID> npcsThatTalks;     //npcs q estarao falando
    public _TeamMateID _makeTeamMateLookTarget = _TeamMateID.player;    //mira na criatura do jogador nas animçoes de conversa
    public bool _forceFadeInAndOut = false;     //pra ajustar tempo pra fazer o máximo de tela preta

    public bool _enableDepthOfFieldAgain = true;                //HOJE USA PARA SER USADO POR FORA DO CLASSE, parte do script referente ao GATE 1

    public bool _destroyCamCutScene = true;         //se for true, pode deixar um cam cutscene aberto se for falso e destruir qnd for verdadeiro

    public bool _makeFadeInWhenEnd = false;
    public bool _forcePlayerControlable = false;        //reajusta o player pra ser controlavel apos a cutscene, somente se a opcao anterior for verdadeira

    public _CharacterAction _lastPlayerAction = _CharacterAction.onFoot;         //salva o tipo de acao do jogador antes do chat começar (se ele ta andando, de carro, etc)
    public bool _forcePlayerIsDriving = false;      //se o comando abaixo tiver verdadeiro, faz com que o jogador seja setado pra dirigir novamente

    public bool _forcePlayerIsPassenger = false;     //se o comando tiver ligado, sera usado o que esta dentro dele pra deixa player como passageiro

    public bool _autoFinish = false;                //termina automaticamente 
    public float _autoFinishTimer = 0f;

    void OnEnable()
    {
        if (DialogSystem == null)
        {
            DialogSystem = GameObject.FindGameObjectWithTag("DialogSystem");

            DialogContent = DialogSystem.transform.Find("Dialog_Background").gameObject;
            DialogText = DialogContent.GetComponentInChildren<Text>();
        }

        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else { instance = this; }
    }

    void OnDisable()
    {
        DisableDialog();
    }

    private string debugTitle = "MissionChat: ";

    // Use this for initialization
    void Start()
    {
        CameraFX.Instance._DisableDoFOnly();        //tira DoF

        DebugManager.Log(debugTitle + "CHAT cutscene começando" + " TIME " + Time.time);

        if (npcsThatTalks == null)
        {
            npcsThatTalks = new List<_TeamMateID>(6);
        }

        //troca texto e cam
        //agora verifica se é missao do chopper, muda o proprio texto
        _ExecuteSpecialMissiongBehavior();

        _SetTextAndCam();
        _SetTalkingAnimations();
        _MakesNpcLooksToTarget();


        //desabilita controle do player, se estiver andando, vai parar
        _lastPlayerAction = PlayerController.Instance._playerAction;

        if (_lastPlayerAction == _CharacterAction.vehicleDriving ||
            _lastPlayerAction == _CharacterAction.vehiclePassenger ||
            PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopperAsPassenger ||
            _forcePlayerIsDriving == true)       //correcao para voltar a dirigir sem problemas
        {
            PlayerController.Instance._SetCharacterForCutScene_PhysicsOFF();
        }
        else
        {
            PlayerController.Instance._SetCharacterForCutScene_PhysicsON();
        }

        _autoFinishTimer += 3f;
    }

    void Update()
    {
        _Handle_DialogSystem();     //verifica se as caixas de texto estao ativas

        _Handle_Interaction();

        _Handle_DelayTime();
    }

    void _ExecuteSpecialMissiongBehavior()
    {
        DebugManager.Log(debugTitle + "Checando por condicao especial de missao..." + Time.time);

        if (MissionBehavior.Instance._getMissionID == 3)
        {
            if (MissionBehavior.Instance._currentStep == 18)
            {
                DebugManager.Log(debugTitle + "EXECUTANDO ACAO ESPECIAL PARA MISSAO 3 - STEP 18 - VAI DESTRUIR MISSION NPC CUTSCENE E SOLTAR JOGADOR DA CORDA ############################################################################## " + Time.time);
                //apenas desliga player e os monitores proximos do cutscene

                CameraFX.Instance._EnableDoFOnly();

                PlayerController.Instance._SetMovement(false);
                PlayerTriggerSpecial.Instance._DeactivateCollider();
                PlayerController.Instance.transform.parent = null;
                PlayerController.Instance._Rope_StopMoving();


                if (MissionNpcCutScene.Instance != null)
                {
                    Destroy(MissionNpcCutScene.Instance.gameObject);
                }
            }
        }
        else if (MissionBehavior.Instance._getMissionID == 18)
        {
            if (MissionBehavior.Instance._currentStep == 17)
            {
                DebugManager.Log(debugTitle + "EXECUTANDO ACAO ESPECIAL PARA MISSAO 18 - STEP 17 - VAI DESTRUIR MISSION NPC CUTSCENE E SOLTAR JOGADOR DA CORDA ############################################################################## " + Time.time);
                //apenas desliga player e os monitores proximos do cutscene

                CameraFX.Instance._EnableDoFOnly();

                PlayerController.Instance._SetMovement(false);
                PlayerTriggerSpecial.Instance._DeactivateCollider();
                PlayerController.Instance.transform.parent = null;
                PlayerController.Instance._Rope_StopMoving();
            }
        }
    }

    void _Handle_DialogSystem()
    {
        bool start = false;

        if (chatRunning == true && _chatTextNumber >= 0)
        {
            if (delayChatText <= 0)
            {
                start = true;
            }
        }

        if (DialogContent != null)
        {
            if (start != DialogContent.activeInHierarchy)
            {
                DialogContent.SetActive(start);

                if (DialogContent.activeInHierarchy == true)
                {
                    if (_chatText != DialogText.text)
                    {
                        DialogText.text = _chatText;
                    }
                }
            }
        }
    }

    void DisableDialog()
    {
        if (DialogSystem != null)
        {
            DialogText.text = "";
            DialogContent.SetActive(false);
        }
    }

    void _Handle_Interaction()
    {
        if (chatRunning == false)
        {
            return;
        }

        if (delayChatText > 0)
        {
            return;
        }


        if (_autoFinish == true)
        {
            _autoFinishTimer -= Time.deltaTime;

            if (_autoFinishTimer <= 0)
            {
                _autoFinishTimer = 0;
                _FinishChat();
                return;
            }
        }

        if (_minTimeToRead > 0)             //tem tempo mínimo pra ativar interação, nao ativa nada enquanto isso
        {
            _minTimeToRead -= Time.deltaTime;

            if (_minTimeToRead <= 0)          //iniciou zerado, pode funcionar interação
            {
                _minTimeToRead = 0;
            }
            else { return; }
        }
        else
        {
            //VERIFICA ANDO/PULO/ACAO
            if (InputManager.Instance._action || InputManager.Instance._jump || InputManager.Instance._escapeKey)
            {
                //fecha chat
                _FinishChat();
            }
        }
    }

    void _Handle_DelayTime()
    {
        if (delayChatText > 0)
        {
            delayChatText -= Time.deltaTime;

            if (delayChatText <= 0f)
            {
                delayChatText = 0f;
            }
        }
    }

    void _SetTextAndCam()
    {
        if (_chatTextNumber >= 0)
        {
            _chatText = MissionBehavior.Instance._textsList[_chatTextNumber];
        }
        else
        {
            _chatText = "";
        }

        if (_forceFadeInAndOut == true)
        {
            _CallFadeInAndOut();
            Invoke("_ChangeCam", 1f);
        }
        else
        {
            _ChangeCam();
        }
    }

    void _ChangeCam()
    {
        if (cameraPosition != null)
        {
            CameraManager.Instance._SetCamForCutScenes(cameraPosition);
        }
    }

    void _SetTalkingAnimations()
    {
        int nrTeamMates = npcsThatTalks.Count;

        for (int i = 0; i < nrTeamMates; i++)
        {
            if (delayChatText > 0)
            {
                MissionBehavior.Instance.teamMatesInMission[(int)npcsThatTalks[i]].SendMessage("_SetChattingON_Delay", delayChatText);
            }
            else
            {
                MissionBehavior.Instance.teamMatesInMission[(int)npcsThatTalks[i]].SendMessage("_SetChattingON");
            }
        }
    }

    public void _FinishChat(bool destroy = false)
    {
        DebugManager.Log(debugTitle + "Terminou CHAT" + " TIME " + Time.time);
        chatRunning = false;                //finaliza chat
        _autoFinish = false;

        if (_makeFadeInWhenEnd == true)
        {
            _CallFadeInAndOut();
        }

        //AVISA QUE PODE CONTINUAR O GAME
        if (destroy == false)
        {
            MissionBehavior.Instance._OnActionEvent(_MissionActions.waitForCutScene);
        }

        //DISABLE NPCS TALK ANIMATIONS
        int nrTeamMates = npcsThatTalks.Count;

        for (int i = 0; i < nrTeamMates; i++)
        {
            MissionBehavior.Instance.teamMatesInMission[(int)npcsThatTalks[i]].SendMessage("_SetChattingOFF");
        }

        if (_enableDepthOfFieldAgain == true)
        {
            CameraFX.Instance._EnableDoFOnly();
        }

        //APAGA CAMERA CUTSCENE
        if (MissionCamCutScene.Instance != null && _destroyCamCutScene == true)
        {
            DebugManager.Log(debugTitle + "Destruindo MissionCamCutScene" + " TIME " + Time.time);
            MissionCamCutScene.Instance._KillObject();
        }

        if (_forcePlayerControlable == true)
        {
            //muda player pra anterior ou controlavel (depende se ta dirigindo ou nao)
            if (_lastPlayerAction == _CharacterAction.vehiclePassenger ||
                PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopperAsPassenger)       //correcao para voltar a ser passageiro sem problemas
            {
                PlayerController.Instance._SetCharacterForVehicle_Passenger();
            }
            else if (_lastPlayerAction == _CharacterAction.vehicleDriving)
            {
                PlayerController.Instance._SetCharacterForVehicle_Driving();
            }
            else if (_forcePlayerIsDriving == true)
            {
                PlayerController.Instance._SetCharacterForVehicle_Driving();
            }
            else if (_forcePlayerIsPassenger == true)
            {
                PlayerController.Instance._SetCharacterForVehicle_Passenger();
            }
            else
            {
                PlayerController.Instance._SetCharacterPlayable();
            }
        }


        DisableDialog();

        Destroy(gameObject);
    }

    void _MakesNpcLooksToTarget()
    {
        if (_makeTeamMateLookTarget == _TeamMateID.nobody)
        {
            return;
        }

        int nrTeamMates = npcsThatTalks.Count;

        for (int i = 0; i < nrTeamMates; i++)
        {
            if (_makeTeamMateLookTarget == _TeamMateID.player)
            {
                MissionBehavior.Instance.teamMatesInMission[(int)npcsThatTalks[i]].SendMessage("_SetToLookSpecificTarget", PlayerController.Instance.transform);
            }
            else if (_makeTeamMateLookTarget == _TeamMateID.fakePlayerForCutScene)
            {
                MissionBehavior.Instance.teamMatesInMission[(int)npcsThatTalks[i]].SendMessage("_SetToLookSpecificTarget", PlayerCutSceneControl.Instance.transform);
            }
            else if (_makeTeamMateLookTarget == _TeamMateID.mainCamera)
            {
                MissionBehavior.Instance.teamMatesInMission[(int)npcsThatTalks[i]].SendMessage("_SetToLookSpecificTarget", Camera.main.transform);
            }
        }
    }

    void _CallFadeInAndOut()            //PRA PODER DEMORAR A CAM SAIR DA CENA ANTES DE FECHAR A TEXTO  TUDO INVOCADO
    {
        MainManager.Instance._FadeInThenOut();
    }
}
