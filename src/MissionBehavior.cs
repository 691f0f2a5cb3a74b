using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class MissionBehavior : MonoBehaviour
{
    // references
    // create a static reference to our main behavior so we can use it from other classes easily
    private static MissionBehavior instance;
    public static MissionBehavior Instance { get { return instance; } }


    string debugTitle = "MissionBehavior: ";

    // Attributes
    public bool _isRANDOM;
    [SerializeField]
    MissionData missionData;
    public bool _stepIsLoading;
    public bool _showHud;
    public float _missionTimer; // Timer para missao em andamento, em segundos, nao eh cronometro e nem contador!!
    public MissionMarker markerScript; // Script de input do mission marker, deve ter apenas um por cena (static)
    [SerializeField]
    private bool playerStartEquipped; // usado em missao 1 para mostrar player sem traje
    Transform playerTransform; // Transform do jogador
    public bool _missionFailed;
    public bool _missionFinished;

    // layout da cena, tudo que precisa ser selecionado no editor
    [SerializeField]
    Transform camStartPosition;
    [SerializeField]
    Transform playerStartPosition;
    [SerializeField]
    GameObject[] teamMatesAvailable; // usa objetos que estejam realmente na cena, pois o script PlayAnimationSpriteDirection pertence ao objeto
    [SerializeField]
    Transform[] teamMatesStartPositions;
    [SerializeField]
    GameObject[] vehicles; // os veiculos, podem estar na cena ou criados, depende de ter script para desparear (tipo IK do snowmobile)
    [SerializeField]
    bool[] vehiclesSpawnOnStart;
    [SerializeField]
    Transform[] vehiclesStartPositions;
    [SerializeField]
    GameObject[] injuredNpcsAvailable; // usa objetos que estejam realmente na cena, pois o script PlayAnimationSpriteDirection pertence ao objeto
    [SerializeField]
    Transform[] injuredNpcsStartPositions;
    [SerializeField]
    Transform[] teamMatesRescuePositions; // Locais onde os team mates colocam o NPC injured em que foi resgatado
    [SerializeField]
    Transform cameraPlaceToPutGearEquipment; // usado na missao 2, onde o player deve tirar do inventario o traje pela propria camera
    [SerializeField]
    Transform cameraPlaceToPutGearEquipment2; // usado na missao 2, onde o player deve tirar do inventario o traje pela propria camera 2

    // Teammates que participaram da missao
    public GameObject[] teamMatesInMission;
    public GameObject[] injuredNpcsInMission;
    public GameObject[] curiousNpcsInMission;

    // Multi-Language
    XmlLoader loader;
    [SerializeField]
    private TextAsset[] file_languages; // Modelo para poder saber quantos idiomas temos na arvore XML
    TextAsset languageChoosen;
    List<string> textsList;

    // Missao
    public List<MissionStep> missionSteps;
    [SerializeField]
    int currentStep; // em qual checkstep o player esta
    [SerializeField]
    public Transform currentReachLocation; // Localizacao que player deve alcancar
    [SerializeField]
    public float minTimeToCheckDestination; // tempo minimo para checar por destinos de missao para nao completar sem querer

    // Misc
    [SerializeField]
    GameObject[] curiousNpcsPrefabs;
    [SerializeField]
    Transform[] curiousNpcsSpots;

    [HideInInspector]
    public GameObject _teamMateStretcher; // Stretcher espedifico do teammate, usado apenas em missao 18
    public Transform _stretcherTMStartPos; // Posicao onde o stretcher do teammate vai ficar inicialmente
    public List<Texture2D> _hintTextures; // Hints dos botoes usados na gameplay
    public bool _playerIsOutOfChopperRunning;
    public bool _fakeMarkerIsOn;
    public GameObject _avalancheObjs; // Porcaria de avalanche na montanha

    public bool _markerDisabled; // Desabilita movimento do marker

    public GUISkin gui1; // usado apenas na janela final

    public bool _showingFinalScreen; // mostra tela final de missao
    public Texture2D[] _final_stars; // emblemas de missao, variam com o tempo de conclusao, na tecnica ponto x estrela

    private void OnEnable()
    {
        // Controles de player
        PlayerController._OnAction += new PlayerController.ActionHandler_Event(_OnActionEvent);
        NpcTeamMateController._OnAction += new NpcTeamMateController.ActionHandler_Event(_OnActionEvent);

        // Controles de veiculos (snowmobile e chopper entram aqui)
        VehicleChopper._OnAction += new VehicleChopper.ActionHandler_Event(_OnActionEvent);

        /*  Reposiciona o ponteiro zero de startpos do chopper para não aparecer 
            no mundo no penhasco. Faz a troca de 100 pra 0 ou entao é um comman
            que faz a reversao.
        */
        if (vehiclesStartPositions.Length >= 5 && vehiclesStartPositions[4] != null)
        {
            var pos = vehiclesStartPositions[4].transform.position;
            pos.y = 410.7f;
            vehiclesStartPositions[4].transform.position = pos;
        }
        if (vehiclesStartPositions.Length >= 5 && vehiclesStartPositions[4] != null)
        {
            var pos = vehiclesStartPositions[4].transform.localPosition;
            pos.y = 410.7f;
            vehiclesStartPositions[4].transform.localPosition = pos;

            // Acertando rotacao do ponto zero
            var roto = new Vector3(0, 180, 0);
            vehiclesStartPositions[4].transform.localEulerAngles = roto;
        }

    }
    private void OnDisable()
    {
        // Controles de player
        PlayerController._OnAction -= new PlayerController.ActionHandler_Event(_OnActionEvent);
        NpcTeamMateController._OnAction -= new NpcTeamMateController.ActionHandler_Event(_OnActionEvent);

        // Controles de veiculos (snowmobile e chopper entram aqui)
        VehicleChopper._OnAction -= new VehicleChopper.ActionHandler_Event(_OnActionEvent);
    }

    private void Awake()
    {
        // Initialize the static instance as soon as the script is created
        // first check to only allow one instance of this script to exist in scene
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }
    private void Start()
    {
        _RESET();
    }

    private void Update()
    {
        _Handle_MissionDestination();
        _Handle_MissionTutorial();
        _Handle_MissionTimer();

        _Gui_FINALWINDOW();
    }

    public void _Load_MainTexts(int language)
    {
        languageChoosen = file_languages[language];
        loader = new XmlLoader();
        // neste _tutorial usamos o mesmo noh de todos idiomas
        loader.Load_Local(languageChoosen, "data/texts/textType", Load_MainTexts_Xml);
    }
    void Load_MainTexts_Xml(XmlNodeList list)
    {
        // Cria a lista de textos da cena inteira
        textsList = new List<string>();

        // faz um laco para obter mais facilmente cada nome e valor no XML
        foreach (XmlNode node in list)
        {
            // primeiro sempre peramos as "coisas", os nodes, que todas tenha um nome so
            // assim, podemos ler quantas secoes queiramos, e somar dentro das listas sem problemas
            // sempre comecamos a ler os textos a partir de list/text
            XmlNodeList nodeList = node.SelectNodes("list/text");

            // percorre o node snd e pega o texts para criar a lista
            foreach (XmlNode textNodes in nodeList)
            {
                textsList.Add(textNodes.InnerText);
            }
        }
    }
    public List<string> _textsList { get { return textsList; } }

    public void _OnActionEvent(_MissionActions action)
    {
        DebugManager.Log(debugTitle + "Chegou evento: " + action + " TIME " + Time.time);


        // PARA EVITAR REPETICAO QUANDO MANDA CHAMAR DE NOVO
        if (missionData._completed) return;

        // A step advance is already queued: a repeated event must not advance a second step
        if (IsInvoking("_GoToNextStep")) return;

        // Caso a acao seja a mesma que o current mission step esta esperando, inicia nova acao da missao
        if (missionSteps[currentStep]._actionNeeded == action)
        {
            DebugManager.Log(debugTitle + "COMPLETOU STEP: " + _currentStep + ", acao: " + action + " TIME " + Time.time);

            if (action == _MissionActions.automaticEquipGear)
            {
                // Liga equip sem som e deixa camera em terceira pessoa
                PlayerController.Instance._SetGearON_ShowTPCamera();
            }

            if (missionData._id == 1 && currentStep == 0)
            {
                DebugManager.Log(debugTitle + "Missao 1: deu spawn em helicoptero no chao TIME " + Time.time);
                _SpawnVehicle(2);
            }

            // MUDA OS GRAFICOS DO NPC, PARA DEIXAR OS BANDAGES
            if (missionSteps[currentStep]._actionNeeded == _MissionActions.useItem6)
            {
                DebugManager.Log(debugTitle + "VAI MOSTRAR BANDAGENS NO FERIDO,  TIME " + Time.time);
                for (int i = 0; i < injuredNpcsInMission.Length; i++)
                {
                    injuredNpcsInMission[i].SendMessage("_ShowBandages");
                }
            }

            // GO TO NEXT STEP (ALL bebin in NEW step method)
            Invoke("_GoToNextStep", 0.2f);
        }
    }

    public void _RESET()
    {
        // Inicializa as variaveis de missoes
        _missionFailed = true; // primeiro setamos que a missao esta falha, pois -se- tiver completa (finished missao), nao chama a funcao fail

        // Apaga qualquer thunder existente na missao
        GameObject thunder = GameObject.FindGameObjectWithTag("thunder");
        if (thunder != null)
        {
            Destroy(thunder);
        }

        _missionTimer = 0.0f;
        gui1 = SceneGame.Instance._finalGuiSkin;

        // Inicializa as variaveis
        GameObject _markerInScene = GameObject.FindGameObjectWithTag("Marker"); // Deve ser unico na cena esse objeto
        markerScript = _markerInScene.GetComponent<MissionMarker>();

        // Particulas de rescue, tanto no player quanto no injured, ficam dormentes, usadas muito nesta mission, 
        NpcLivingManager.Instance._RESET_Delayed(4.0f);

        // Acha o jogador na cena
        playerTransform = PlayerController.Instance.transform;

        // CHAMA METODO ESTATICO QUE PUXA OS TEXTOS PARA JOGAR NO GUI
        _Load_MainTexts(MainManager.Instance._GetLanguageAsInt);

        // FADE IN E OUT
        MainManager.Instance._FadeInThenOut(5.0f);

        // Coloca o character em estado de cutscene normal (sem gear, sem animacoes, fisica ON)
        PlayerController.Instance._SetCharacterForCutScene_PhysicsON();

        // Mata team mates na cena
        GameObject[] objs = GameObject.FindGameObjectsWithTag("TeamMate");
        for (int i = 0; i < objs.Length; i++)
        {
            Destroy(objs[i]);
        }

        // Mata veiuclos na cena
        objs = GameObject.FindGameObjectsWithTag("VehiclePlayer");
        for (int i = 0; i < objs.Length; i++)
        {
            Destroy(objs[i]);
        }

        // Mata NPCs feridos na cena
        objs = GameObject.FindGameObjectsWithTag("NPCInjured");
        for (int i = 0; i < objs.Length; i++)
        {
            Destroy(objs[i]);
        }

        // Mata pessoas genericas (curiosos)
        objs = GameObject.FindGameObjectsWithTag("NPCGeneric");
        for (int i = 0; i < objs.Length; i++)
        {
            Destroy(objs[i]);
        }

        // Mata pessoas nos stretcher que estao na cena (restos de outras missoes)
        objs = GameObject.FindGameObjectsWithTag("NPCStretcher");
        for (int i = 0; i < objs.Length; i++)
        {
            Destroy(objs[i]);
        }


        // Player start equipped or not
        if (!playerStartEquipped)
        {
            // Sem equip e camera em terceira pessoa
            PlayerController.Instance._SetGearOFF();
        }
        else
        {
            // Sem sons de equip
            if (!CharacterManager.Instance._isCharacterGearEquipped)
            {
                PlayerController.Instance._SetGearON_FastChange(false);
            }
        }

        // Delay para pegar tempo de fade
        Invoke("_PrepareToStart", MainManager.Instance._fadeTimer - 0.5f);

        _SetNextStep(currentStep);

        // Reset do minimap
        MiniMap.Instance._MissionMarker_TurnOFF();

        // Reset do clima
        SceneGame.Instance._Climate_SetAll(missionData);
    }
    void _PrepareToStart()
    {
        DebugManager.Log("Missao " + missionData._id + " começando ============================================================== ");

        // SE MISSAO TIVER RAIOS, CRIA O THUNDER
        if (missionData._hasLightning)
        { SceneGame.Instance._Climate_CreateThunderForMission(); }

        // Posiciona a camera na posicao de cutscene antes de fazer o player, com feeling de que ela esta cortando angulos
        CameraManager.Instance._SetCamForCutScenes(camStartPosition);

        // Deve considerar 4 pontos no mapa, o start sendo o respawn, e mais 3 missao a missao, intercalados (mas podem ser mais,  mais podemos alterar para mais facilmente)
        PlayerController.Instance._SetPositionForCutScene(this.playerStartPosition.position, this.playerStartPosition.rotation);

        // Posiciona os teammates na cena
        teamMatesInMission = new GameObject[teamMatesAvailable.Length];
        for (int i = 0; i < teamMatesAvailable.Length; i++)
        {
            // Pois usa objetos que realmente existem na cena, nao prefab spawning
            GameObject temp = Instantiate(teamMatesAvailable[i], teamMatesStartPositions[i].position, teamMatesStartPositions[i].rotation);
            teamMatesInMission[i] = temp;
        }

        // Cria vehiculos na cena
        for (int i = 0; i < vehicles.Length; i++)
        {
            // Alguns vehiculos ja nascem na missao, outros nascem quando acaba a primeira parte dela e pode passar (usa indice do array linkado ao outro array de posicoes)
            if (vehiclesSpawnOnStart[i] == true)
            {
                _SpawnVehicle(i);
            }
        }

        // Posiciona os NPCs injureds na cena
        injuredNpcsInMission = new GameObject[injuredNpcsAvailable.Length];
        for (int i = 0; i < injuredNpcsAvailable.Length; i++)
        {
            // Pois usa objetos que realmente existem na cena, nao prefab spawning
            GameObject temp = Instantiate(injuredNpcsAvailable[i], injuredNpcsStartPositions[i].position, injuredNpcsStartPositions[i].rotation);
            injuredNpcsInMission[i] = temp;
        }

        // Cria os curiosos na cena de acordo com o prefab designado
        curiousNpcsInMission = new GameObject[curiousNpcsPrefabs.Length];
        for (int i = 0; i < curiousNpcsPrefabs.Length; i++)
        {
            GameObject temp = Instantiate(curiousNpcsPrefabs[i], curiousNpcsSpots[i].position, curiousNpcsSpots[i].rotation);
            curiousNpcsInMission[i] = temp;
        }

        // Mensagem do inicio da missao
        if (!_isRANDOM)
        { ShowGuiMsg.Instance._SetStartOrFinishMessages(TextsManager.Instance._textsList[1] + " " + missionData._id.ToString(), ShowGuiMsg.DebugColor.instructions); }

        // chama script de missao para dar inicio apenas na terceira etapa, apos a checagem de suportes de controller
        // O inicio eh quando o fade de preparar missao termina
        // Only show picture if exists (some missions does not has this Texture2D picture)
        if (missionData._missionStartPicture != null)
        { MainManager.Instance._FadeInThenOut_Picture(3.0f, missionData._missionStartPicture, false); }
        else
        { DebugManager.Log(debugTitle + "FALTANDO IMAGEM DE MISSAO !!!!!!!!!!!!!!!!!!!!!!"); }
        Invoke("_BeginMissionStep", 2.0f);

        // Esconde acidente durante carregamento
        Invoke("_HideAcidentScene", 5.0f);

        //Esconde as ataduras de todos os NPCs ativos da missao atual
        for (int i = 0; i < injuredNpcsInMission.Length; i++)
        {
            injuredNpcsInMission[i].SendMessage("_HideBandages");
        }
    }

    void _BeginMissionStep()
    {
        StartCoroutine(_StartMissionStep());
    }

    // Inicia a missao de acordo com o step (script)
    IEnumerator _StartMissionStep()
    {
        // AVISA QUE EST CARREGANDO PARA NAO MANDAR CHAMAR FUNCOES ANTES DE TERMINAR
        _stepIsLoading = true;

        MissionStep step = missionSteps[currentStep];
        DebugManager.Log("STEP " + currentStep + " (" + step.designerDescription + ") começando ================================================= ");

        // Primeiro aguarda o todos fade_in_then_out terminar, caso o fade tenha terminado antes dos assets da missao estarem carregados, acho que usamos atualmente 1.6f, nao 2.0f que eh o tempo de fade
        yield return StartCoroutine(_WaitForFade());

        if (step._actionNeeded == _MissionActions.waitForCutScene)
        { _showHud = false; }
        else
        { _showHud = true; }

        // para pan de mission manager
        CameraManager.Instance._FixedTarget_Stop();

        // Veirifica se mostra texture para auxilio na missao (hints), apenas na primeira
        if (_currentStep == 0)
        {
            DebugManager.Log(debugTitle + "ENVIANDO TODOS HINT SYMBOLS " + Time.time);
            List<Texture2D> temp = new List<Texture2D>();

            for (int i = 0; i < _hintTextures.Count; i++)
            {
                if (_hintTextures[i] != null)
                {
                    temp.Add(_hintTextures[i]);
                }
            }

            // Deve fazer isso por causa da remocao de textures depois de usar alguns hints
            PlayerHUD.Instance._SetMissionTexture(temp);
        }

        if (step._forcePlayerUnequipAllItems)
        {
            DebugManager.Log(debugTitle + "FORÇANDO TIRAR TODOS OBJS DA MAP (VAI DESEQUIPAR)  TIME " + Time.time);
            PlayerController.Instance._Item_StopUsingAllItems();
        }

        // Zera o escombro de neve da montanha quando a missao com essa passagem comeca (funcioan tanto de indice 2 quanto de 1 do MissionManager.cs)
        if (_currentStep == _avalancheShowStepNr) // _currentStep == 6 original de mission 2
        {
            if (_avalancheObjs != null)
            {
                DebugManager.Log(debugTitle + "Mostrar avalanche agora " + Time.time);
                _avalancheObjs.SetActive(true);
            }
        }

        // ========
        // HINT SYMBOL
        // ========
        if (step.showHintTexture)
        { PlayerHUD.Instance._ShowHintSymbols(); }
        else
        { PlayerHUD.Instance._HideHintTexture(); }

        if (_currentStep > 0)
        {
            MissionStep lastStep = missionSteps[currentStep - 1];

            if (lastStep._sendHintSirenOn)
            {
                // If hint SIREN was not used, remove this texture from list
                if (!lastStep._hintSirenOn_isON)
                { PlayerHUD.Instance._RemoveHintSymbol_SirenSoundON(); }

                // If hint SIREN LIGHTS was not used, remove this texture from list
                if (!lastStep._hintSirenLightsOn_isON)
                { PlayerHUD.Instance._RemoveHintSymbol_SirenLightsON(); }
            }

            if (lastStep._sendHintSirenOff)
            {
                // If hint SIREN was not used, remove this texture from list
                if (!lastStep._hintSirenOff_isON)
                { PlayerHUD.Instance._RemoveHintSymbol_SirenSoundOFF(); }

                // If hint SIREN LIGHTS was not used, remove this texture from list
                if (!lastStep._hintSirenLightsOff_isON)
                { PlayerHUD.Instance._RemoveHintSymbol_SirenLightsOFF(); }
            }
        }

        if (step._removeHintSymbolAtStepStart)
        {
            DebugManager.Log(debugTitle + "REMOVENDO HINT SYMBOL... " + Time.time);
            PlayerHUD.Instance._RemoveNextHintSymbol();
        }


        // Para camera cutscene, apenas se nao estiver rodando cutscene na missao
        if (step._actionNeeded != _MissionActions.waitForCutScene)
        { CameraManager.Instance._STOPCamForMissionCutScene(null); }

        // Reset the mission marker
        MiniMap.Instance._MissionMarker_TurnOFF();
        currentReachLocation = null;
        markerScript._ToogleMarker(false);
        markerScript._SetNormalScale();

        // Deve permitir movimentacao, sera mudado na acao_especial
        PlayerController.Instance._SetMovement(true);

        // PROHIBITED ACTIONS, aqui eh onde ele trava os movimentos antes de completar animacao ou acao em outro lugar qualquer
        for (int i = 0; i < _getProhibitedActions.Count; i++)
        {
            if (_getProhibitedActions[i] == _PlayerProhibitedActions.cannotMove)
            { PlayerController.Instance._SetMovement(false); }
        }

        // Espera um tick para despausar de novo e jogador poder andar e mexer no mapa, para nao ter snap
        yield return new WaitForFixedUpdate();

        // Muda mensagem de instrucoes da missao (HUD)
        if (step._textInstructionsNumber >= 0)
        { PlayerHUD.Instance._SetMissionMsg(textsList[step._textInstructionsNumber]); }
        else
        { PlayerHUD.Instance._SetMissionMsg(""); }

        // Destino codigo do marker de missao (MissionMarck.cs)
        // Destino de missao atual ou destino do _stepAnimCutsceneBlock
        if (step._destinyMarker != null)
        {
            // Ligar o marker
            markerScript._ToogleMarker(true);

            // Posiciona o marker no target desejado e altera escala para grande (caso desejado)
            if (step._setMarkerBig)
            {
                markerScript._SetBigScale();
                markerScript._SetPosition(step._destinyMarker.position, false);
            }
            else
            {
                markerScript._SetPosition(step._destinyMarker.position, true);
            }

            // Define variavel local para o local de destino
            currentReachLocation = this.markerScript.transform;
        }

        // Espera um tick extra para os pivots se moverem caso tenha o player vinculado a algum deles
        yield return new WaitForFixedUpdate();


        // ACHA TARGET DE MARKER DO JOGADOR E COLOCA
        // No final, antes de ar setar a localizacao do player, o jogador deve estar na posicao de cutscene
        if (currentReachLocation != null)
        {
            // MiniMap
            MiniMap.Instance._MissionMarker_SetDestiny(this.currentReachLocation);
        }


        // Se este step preve apenas aguardo da cutscene, nenhum outro evento deve acontecer
        if (step._actionNeeded == _MissionActions.waitForCutScene)
        {
            // Verifica se nao esta faltando objeto de cutscene para acao designada no editor (MissionManager)
            if (step._actionObject == null)
            {
                DebugManager.LogError("NAO HA OBJETO DE CUTSCENE PARA CRIAR!");
            }
        }
        else
        {
            if (step._actionNeeded == _MissionActions.goTo_simple ||
                step._actionNeeded == _MissionActions.reachLocation_byATV ||
                step._actionNeeded == _MissionActions.reachLocation_byChopper ||
                step._actionNeeded == _MissionActions.reachLocation_bySnowMobile ||
                step._actionNeeded == _MissionActions.reachLocation_byTracked)
            {
                if (step._actionNeeded == _MissionActions.goTo_simple)
                {
                    // PARA TODAS ACOES ANTES DE IR EMBORA A PE, GARANTE QUE BOTOES DE USO ESTAO LIBERADOS
                    PlayerController.Instance._SetCharacterPlayable();
                }
            }

            // Caso STRETCHERS JA ESTAO CONECTADOS, DIRETAMENTE NA STRETCHER, AUTO-COMPLETA A ACAO ESPERADA
            if (step._actionNeeded == _MissionActions.connectStretcherTo_ATV)
            {
                if (VehicleATV.Instance._hasStretcherConnected)
                {
                    _OnActionEvent(_MissionActions.connectStretcherTo_ATV);
                }
            }
            else if (step._actionNeeded == _MissionActions.connectStretcherTo_SnowMobile)
            {
                if (VehicleSnowMobile.Instance._hasStretcherConnected)
                {
                    _OnActionEvent(_MissionActions.connectStretcherTo_SnowMobile);
                }
            }
        }

        // Espera um tick para os codigos de colocar force normal do step nao causarem problemas
        yield return new WaitForFixedUpdate();

        // ===================================================
        // ESPECIFIC MISSIONS HARDCODED STEPS
        // ===================================================
        DebugManager.Log(debugTitle + "CHECANDO POR ACOES ESPECIFICAS DE MISSOES ########################################################################################################################################################  " + Time.time);
        if (_getMissionID == 3)
        {
            if (_currentStep == 18)
            { MissionNpcCutScene.Instance._OnActionEvent(_MissionActions.reachLocation_byFoot); }
        }
        else if (_getMissionID == 18)
        {
            if (_currentStep == 13)
            { MissionNpcCutScene.Instance._OnActionEvent(_MissionActions.reachLocation_byFoot); }
        }

        // Mostra comando HUDforce de map
        if (step._showPausedPlayerHudMsg > -1)
        {
            DebugManager.Log(debugTitle + "Mostra comando na tela e pausa movimento TIME " + Time.time);
            PlayerHUD.Instance._SetPausedMsg(this._textsList[step._showPausedPlayerHudMsg], true);
        }

        // Auto-equipa o jogador (esta sem roupa mesmo)
        if (step._autoEquipGear)
        {
            DebugManager.Log(debugTitle + "Auto-equipando jogador TIME " + Time.time);
            PlayerController.Instance._SetGearON_ShowTPCamera();
        }
        if (step._autoEquipGearQUICK)
        {
            DebugManager.Log(debugTitle + "Auto-equipando jogador RAPIDAMENTE TIME " + Time.time);
            PlayerController.Instance._SetGearON_FastChange(false);
        }


        _camStationNrDesired = step._camCabinet;


        // TIRA TUDO DO CHAO E COLOCA TEAM MATE CAMERA NON-TP (por padrao, pois ele fica invisivel, nao importa a posicao da camera dele)
        if (step._teamMatesSetGear.Count > 0)
        {
            DebugManager.Log(debugTitle + "Vai equipar os TeamMates ou Player TIME " + Time.time);
        }
        for (int i = 0; i < step._teamMatesSetGear.Count; i++)
        {
            if (step._teamMatesSetGear[i]._teamMate == _TeamMateID.fakePlayerForCutScene)
            {
                if (step._teamMatesSetGear[i]._setGear)
                { PlayerCutSceneControl.Instance.SendMessage("_SetGearON"); }
                else
                { PlayerCutSceneControl.Instance.SendMessage("_SetGearOFF"); }
            }
            else if (step._teamMatesSetGear[i]._teamMate == _TeamMateID.player)
            {
                if (step._teamMatesSetGear[i]._setGear)
                { PlayerController.Instance.SendMessage("_SetGearON_FastChange", true); }
                else
                { PlayerController.Instance.SendMessage("_SetGearOFF"); }
            }
            else
            {
                // Liga team mates
                if (step._teamMatesSetGear[i]._setGear)
                { teamMatesInMission[(int)step._teamMatesSetGear[i]._teamMate].SendMessage("_SetGearON"); }
                else
                { teamMatesInMission[(int)step._teamMatesSetGear[i]._teamMate].SendMessage("_SetGearOFF"); }
            }
        }

        // Espera um tick para os codigos de colocar force normal do step nao causarem problemas
        yield return new WaitForFixedUpdate();


        // ===========================
        // SETA PASSAGEIROS PARA PERTO DO MOTORISTA
        // ===========================
        if (step._teamMatesToVehicles.Count > 0)
        {
            DebugManager.Log(debugTitle + "Vai colocar TeamMates em posicoes dentro do veiculo (SEM SER MOTORISTA com AI), MAS PODE REPOSICIONAR EM CHOPPER EM QUALQUER POSICAO TIME " + Time.time);
        }

        for (int i = 0; i < step._teamMatesToVehicles.Count; i++)
        {


            // Vai se sentar no lugar adequado, dependendo do veiculo
            if (step._teamMatesToVehicles[i]._vehiclePosition == _VehicleAnimationType.cartBackSeat)
            {
                DebugManager.Log(debugTitle + "Colocou Team Mate" + step._teamMatesToVehicles[i]._teamMate + " no ATV Cart passageiro TIME " + Time.time);
                teamMatesInMission[(int)step._teamMatesToVehicles[i]._teamMate].SendMessage("_Vehicle_Cart_EnterBackSeat");
                continue;
            }
            else if (step._teamMatesToVehicles[i]._vehiclePosition == _VehicleAnimationType.snowCartSeat)
            {
                DebugManager.Log(debugTitle + "Colocou Team Mate" + step._teamMatesToVehicles[i]._teamMate + " no SnowMobile Cart passageiro TIME " + Time.time);
                teamMatesInMission[(int)step._teamMatesToVehicles[i]._teamMate].SendMessage("_Vehicle_CartSNOW_EnterBackSeat");
                continue;
            }
            else if (step._teamMatesToVehicles[i]._vehiclePosition == _VehicleAnimationType.trackedBackSeat)
            {
                DebugManager.Log(debugTitle + "Colocou Team Mate" + step._teamMatesToVehicles[i]._teamMate + " no Tracked passageiro TIME " + Time.time);
                teamMatesInMission[(int)step._teamMatesToVehicles[i]._teamMate].SendMessage("_Vehicle_Tracked_EnterBackSeat");
                continue;
            }
            else if (step._teamMatesToVehicles[i]._vehiclePosition == _VehicleAnimationType.chopperPassenger)
            {
                DebugManager.Log(debugTitle + "Colocou Team Mate" + step._teamMatesToVehicles[i]._teamMate + " no CHOPPER passageiro TIME " + Time.time);
                teamMatesInMission[(int)step._teamMatesToVehicles[i]._teamMate].SendMessage("_Vehicle_Chopper_EnterBackSeat");
                continue;
            }
            else if (step._teamMatesToVehicles[i]._vehiclePosition == _VehicleAnimationType.chopperOutRePos0)
            {
                DebugManager.Log(debugTitle + "Colocou Team Mate" + step._teamMatesToVehicles[i]._teamMate + " FORA do CHOPPER NA POSICAO 0 TIME " + Time.time);
                teamMatesInMission[(int)step._teamMatesToVehicles[i]._teamMate].SendMessage("_SetDirectPosition", VehicleChopper.Instance._getNpcOutRePosition_0);
                continue;
            }
            else if (step._teamMatesToVehicles[i]._vehiclePosition == _VehicleAnimationType.chopperForceFrontPassenger)
            {
                DebugManager.Log(debugTitle + "Colocou Team Mate" + step._teamMatesToVehicles[i]._teamMate + " no CHOPPER passageiro FRENTE FORÇADO, TIME " + Time.time);
                teamMatesInMission[(int)step._teamMatesToVehicles[i]._teamMate].SendMessage("_Vehicle_Chopper_EnterBackSeat");
                continue;
            }
            else if (step._teamMatesToVehicles[i]._vehiclePosition == _VehicleAnimationType.chopperFakePosAsPilot)
            {
                DebugManager.Log(debugTitle + "Colocou Team Mate" + step._teamMatesToVehicles[i]._teamMate + " no CHOPPER como FAKE driver, TIME " + Time.time);
                teamMatesInMission[(int)step._teamMatesToVehicles[i]._teamMate].SendMessage("_Vehicle_Chopper_EnterDriveSeatOnly");
                continue;
            }
        }


        // ===========================
        // Vai remove-los do veiculo facilmente, tambem faz reposicao
        // ===========================
        if (step._teamMatesOffVehicles.Count > 0)
        {
            DebugManager.Log(debugTitle + "Vai tirar determinados TeamMates de dentro do veiculo (SOMENTE COMO PASSAGEIROS) TIME " + Time.time);
        }

        for (int i = 0; i < step._teamMatesOffVehicles.Count; i++)
        {
            DebugManager.Log(debugTitle + "Tirou Team Mate" + step._teamMatesOffVehicles[i]._teamMate + " de dentro de veiculo e posicionou no mapa TIME " + Time.time);
            teamMatesInMission[(int)step._teamMatesOffVehicles[i]._teamMate].SendMessage("_Vehicle_GetOut");
            teamMatesInMission[(int)step._teamMatesOffVehicles[i]._teamMate].SendMessage("_SetDirectPosition", step._teamMatesOffVehicles[i]._exitPosition);
        }


        // ===========================
        // SETA DRIVERS E DES-SETA
        // ===========================
        if (step._teamMatesAsDrivers.Count > 0)
        {
            DebugManager.Log(debugTitle + "Vai setar determinados TeamMates como drivers ou tira-los (E JA LIGA OU DESLIGA VEICULO PARA MODO AI) e conectar Stretchers necessarios TIME " + Time.time);
        }

        for (int i = 0; i < step._teamMatesAsDrivers.Count; i++)
        {
            DebugManager.Log(debugTitle + "Personagem " + step._teamMatesAsDrivers[i]._teamMate + " vai dirigir/sair de veiculo " + step._teamMatesAsDrivers[i]._vehicle + " TIME " + Time.time);

            if (step._teamMatesAsDrivers[i]._setDriving)
            {
                teamMatesInMission[(int)step._teamMatesAsDrivers[i]._teamMate].SetActive(false);

                if (step._teamMatesAsDrivers[i]._vehicle == _VehicleType.atv)
                {
                    VehicleATV.Instance._TeamMate_SetDriver(step._teamMatesAsDrivers[i]._teamMate);
                    VehicleATV.Instance._ActivateAI();

                    // No meio da missao ativa a corrente (caso nao esteja ativada)
                    VehicleATV.Instance._ConnectingCartToATV();
                }
                else if (step._teamMatesAsDrivers[i]._vehicle == _VehicleType.snowMobile)
                {
                    VehicleSnowMobile.Instance._TeamMate_SetDriver(step._teamMatesAsDrivers[i]._teamMate);
                    VehicleSnowMobile.Instance._ActivateAI();

                    // No meio da missao ativa a corrente (caso nao esteja ativada)
                    VehicleSnowMobile.Instance._ConnectingCart();
                }
                else if (step._teamMatesAsDrivers[i]._vehicle == _VehicleType.tracked)
                {
                    VehicleTracked.Instance._TeamMate_SetDriver(step._teamMatesAsDrivers[i]._teamMate);
                    VehicleTracked.Instance._ActivateAI();
                }
                else if (step._teamMatesAsDrivers[i]._vehicle == _VehicleType.chopper)
                {
                    VehicleChopper.Instance._TeamMate_SetDriver(step._teamMatesAsDrivers[i]._teamMate);
                    VehicleChopper.Instance._ActivateAI();
                }
            }
            else
            {
                teamMatesInMission[(int)step._teamMatesAsDrivers[i]._teamMate].SetActive(true);

                if (step._teamMatesAsDrivers[i]._vehicle == _VehicleType.atv)
                {
                    VehicleATV.Instance._TeamMate_HideAll();
                    VehicleATV.Instance._DeactivateAI();
                }
                else if (step._teamMatesAsDrivers[i]._vehicle == _VehicleType.snowMobile)
                {
                    VehicleSnowMobile.Instance._TeamMate_HideAll();
                    VehicleSnowMobile.Instance._DeactivateAI();
                }
                else if (step._teamMatesAsDrivers[i]._vehicle == _VehicleType.tracked)
                {
                    VehicleTracked.Instance._TeamMate_HideAll();
                    VehicleTracked.Instance._DeactivateAI();
                }
                else if (step._teamMatesAsDrivers[i]._vehicle == _VehicleType.chopper)
                {
                    VehicleChopper.Instance._TeamMate_HideAll();
                    VehicleChopper.Instance._DeactivateAI();
                }
            }
        }


        // ===========================
        // Vai remove-los do veiculo como driver ou como passageiro, faz reposicao
        // ===========================
        if (step._teamMatesToRepos.Count > 0)
        {
            DebugManager.Log(debugTitle + "Vai reposicionar TeamMates e ativa caso esteja desativado (somente TeamMates a ativacao) TIME " + Time.time);
        }

        for (int i = 0; i < step._teamMatesToRepos.Count; i++)
        {
            // MAIN IF TO SEE HOW WE WILL REPOS IT
            if (step._teamMatesToRepos[i]._teamMate != _TeamMateID.fakePlayerForCutScene
                && step._teamMatesToRepos[i]._teamMate != _TeamMateID.player)
            {
                // Ativa TM se ele estiver inativado (SOMENTE REPOSICIONA TEAMMATE, AS OUTROS SCRIPTS TERAO QUE SER OBJS COMPLETOS E ATUAR EM CIMA DOS PIVOTS, NAO DELES)
                teamMatesInMission[(int)step._teamMatesToRepos[i]._teamMate].SetActive(true);

                // Se tiver alguma movimentacao rolando, para
                teamMatesInMission[(int)step._teamMatesToRepos[i]._teamMate].SendMessage("_Waypoint_STOP");

                // Reposiciona TeamMate
                teamMatesInMission[(int)step._teamMatesToRepos[i]._teamMate].transform.position = step._teamMatesToRepos[i]._destinyPos.position;
                teamMatesInMission[(int)step._teamMatesToRepos[i]._teamMate].transform.rotation = step._teamMatesToRepos[i]._destinyPos.rotation;

            }
            else if (step._teamMatesToRepos[i]._teamMate == _TeamMateID.fakePlayerForCutScene
                && step._teamMatesToRepos[i]._teamMate != _TeamMateID.player)
            {
                // Se tiver alguma movimentacao rolando, para
                PlayerCutSceneControl.Instance._Waypoint_STOP();

                // Reposiciona TeamMate
                PlayerCutSceneControl.Instance.transform.position = step._teamMatesToRepos[i]._destinyPos.position;
                PlayerCutSceneControl.Instance.transform.rotation = step._teamMatesToRepos[i]._destinyPos.rotation;
            }
            else if (step._teamMatesToRepos[i]._teamMate != _TeamMateID.fakePlayerForCutScene
                && step._teamMatesToRepos[i]._teamMate == _TeamMateID.player)
            {
                PlayerController.Instance.transform.position = step._teamMatesToRepos[i]._destinyPos.position;
                PlayerController.Instance.transform.rotation = step._teamMatesToRepos[i]._destinyPos.rotation;
            }
        }

        // Espera um tick para os target do movimento serem colocados antes de iniciar algum movimento de waypoint
        yield return new WaitForFixedUpdate();


        // ===========================
        // Vai configurar waypoints para os teammates tambem
        // ===========================
        if (step._teamMatesWaypoints.Count > 0)
        {
            DebugManager.Log(debugTitle + "Vai setar determinados waypoints para TeamMates e eles comecarao a seguir, se precisar correr, corre TIME " + Time.time);
        }

        for (int i = 0; i < step._teamMatesWaypoints.Count; i++)
        {
            DebugManager.Log(debugTitle + "Personagem " + step._teamMatesWaypoints[i]._teamMate + " tem waypoints setados TIME " + Time.time);

            // TEAM MATES OU PLAYER COMANDO DA CAMERA DE CUTSCENES (FAKE PLAYER)
            if (step._teamMatesWaypoints[i]._teamMate != _TeamMateID.fakePlayerForCutScene)
            {
                teamMatesInMission[(int)step._teamMatesWaypoints[i]._teamMate].SendMessage("_Waypoint_SearchAndSet", step._teamMatesWaypoints[i]._waypoints);
                teamMatesInMission[(int)step._teamMatesWaypoints[i]._teamMate].SendMessage("_StartMovingInWaypoints_WithDelay", step._teamMatesWaypoints[i]._delayMove);

                // Caso tenha que correr, mas nao de imedito, apenas sprint, no meio do caminho
                if (step._teamMatesWaypoints[i]._goRunning)
                { teamMatesInMission[(int)step._teamMatesWaypoints[i]._teamMate].SendMessage("_SetRunning"); }
                else
                { teamMatesInMission[(int)step._teamMatesWaypoints[i]._teamMate].SendMessage("_SetWalking"); }
            }
            // FAKE PLAYER PARA CAMA DE CUTSCENES
            else if (step._teamMatesWaypoints[i]._teamMate == _TeamMateID.fakePlayerForCutScene)
            {
                PlayerCutSceneControl.Instance._Waypoint_SearchAndSet(step._teamMatesWaypoints[i]._waypoints);
                PlayerCutSceneControl.Instance._StartMovingInWaypoints_WithDelay(step._teamMatesWaypoints[i]._delayMove);

                // Caso tenha que correr, mas nao de imedito, apenas sprint, no meio do caminho
                if (step._teamMatesWaypoints[i]._goRunning)
                { PlayerCutSceneControl.Instance._SetRunning(); }
                else
                { PlayerCutSceneControl.Instance._SetWalking(); }
            }
        }

        // Espera um tick para os target do movimento serem colocados antes de iniciar algum movimento de waypoint
        yield return new WaitForFixedUpdate();

        // ===========================
        // REPOSICIONA E COLOCA WAYPOINTS VEICULOS
        // ===========================
        if (step._vehiclesToRepos.Count > 0)
        {
            DebugManager.Log(debugTitle + "Vai reposicionar veiculos TIME " + Time.time + " TIME " + Time.time);
        }

        for (int i = 0; i < step._vehiclesToRepos.Count; i++)
        {

            Transform vehicleTransform;
            if (step._vehiclesToRepos[i]._vehicle == _VehicleType.atv)
            {
                DebugManager.Log(debugTitle + "ATV reposicionado! TIME " + Time.time);
                vehicleTransform = VehicleATV.Instance.transform;
            }
            else if (step._vehiclesToRepos[i]._vehicle == _VehicleType.atvCart)
            {
                DebugManager.Log(debugTitle + "ATV CART reposicionado! TIME " + Time.time);
                vehicleTransform = VehicleCart.Instance.transform;
            }
            else if (step._vehiclesToRepos[i]._vehicle == _VehicleType.snowMobile)
            {
                DebugManager.Log(debugTitle + "Snow Mobile reposicionado! TIME " + Time.time);
                vehicleTransform = VehicleSnowMobile.Instance.transform;
            }
            else if (step._vehiclesToRepos[i]._vehicle == _VehicleType.snowMobileCart)
            {
                DebugManager.Log(debugTitle + "Snow Mobile CART reposicionado! TIME " + Time.time);
                vehicleTransform = VehicleCartSnow.Instance.transform;
            }
            else if (step._vehiclesToRepos[i]._vehicle == _VehicleType.tracked)
            {
                DebugManager.Log(debugTitle + "Tracked reposicionado! TIME " + Time.time);
                vehicleTransform = VehicleTracked.Instance.transform;
            }
            else
            {
                DebugManager.Log(debugTitle + "Chopper reposicionado! TIME " + Time.time);
                vehicleTransform = VehicleChopper.Instance.transform;
            }

            // Repos
            vehicleTransform.position = step._vehiclesToRepos[i]._destinyPos.position;
            vehicleTransform.rotation = step._vehiclesToRepos[i]._destinyPos.rotation;
        }

        if (step._vehiclesAiWaypoints.Count > 0)
        {
            DebugManager.Log(debugTitle + "Vai setar waypoints para veiculos TIME " + Time.time);
        }

        for (int i = 0; i < step._vehiclesAiWaypoints.Count; i++)
        {
            if (step._vehiclesAiWaypoints[i]._vehicle == _VehicleType.atv)
            {
                DebugManager.Log(debugTitle + "ATV setado waypoint! TIME " + Time.time);

                // Caso nao seja ordem de parar, coloca waypoints, e faz mover
                if (!step._vehiclesAiWaypoints[i]._stopFollowingWps)
                {
                    VehicleATV.Instance._Waypoint_SearchAndSet(step._vehiclesAiWaypoints[i]._waypoints);
                    VehicleATV.Instance._StartMovingInWaypoints();
                }
                else
                {
                    VehicleATV.Instance._Waypoint_STOP();
                }
            }
            else if (step._vehiclesAiWaypoints[i]._vehicle == _VehicleType.snowMobile)
            {
                if (!step._vehiclesAiWaypoints[i]._stopFollowingWps)
                {
                    DebugManager.Log(debugTitle + "Snow Mobile setado waypoint! TIME " + Time.time);

                    VehicleSnowMobile.Instance._Waypoint_SearchAndSet(step._vehiclesAiWaypoints[i]._waypoints);
                    VehicleSnowMobile.Instance._StartMovingInWaypoints();
                }
                else
                {
                    VehicleSnowMobile.Instance._Waypoint_STOP();
                }
            }
            else if (step._vehiclesAiWaypoints[i]._vehicle == _VehicleType.tracked)
            {
                if (!step._vehiclesAiWaypoints[i]._stopFollowingWps)
                {
                    DebugManager.Log(debugTitle + "Tracked setado waypoint! TIME " + Time.time);

                    VehicleTracked.Instance._Waypoint_SearchAndSet(step._vehiclesAiWaypoints[i]._waypoints);
                    VehicleTracked.Instance._StartMovingInWaypoints();
                }
                else
                {
                    VehicleTracked.Instance._Waypoint_STOP();
                }
            }
            else
            {
                if (!step._vehiclesAiWaypoints[i]._stopFollowingWps)
                {
                    DebugManager.Log(debugTitle + "Chopper setado waypoint! TIME " + Time.time);

                    VehicleChopper.Instance._Waypoint_SearchAndSet(step._vehiclesAiWaypoints[i]._waypoints);
                    VehicleChopper.Instance._StartMovingInWaypoints();
                }
                else
                {
                    VehicleChopper.Instance._Waypoint_STOP();
                }
            }
        }

        // CASO TENHA MANDADO DESTRUIR O STRETCHER DE DENTRO DO ATV ( tudo deve ter viado do NpcStretcher script)
        if (step._destroyStretcherOnScene)
        {
            if (NpcStretcher.Instance != null)
            {
                DebugManager.Log(debugTitle + "Destroi stretcher (TeamMate ou medicos) TIME " + Time.time);
                NpcStretcher.Instance._KillObj_Delay(0.2f);
            }
        }

        // CASO TENHA MANDADO LIGAR SIRENES PARA OS TEAMMATES
        if (step._vehiclesAiForceSirens.Count > 0)
        {
            DebugManager.Log(debugTitle + "Vai ligar sirene para veiculos TIME " + Time.time);
        }

        for (int i = 0; i < step._vehiclesAiForceSirens.Count; i++)
        {
            if (step._vehiclesAiForceSirens[i]._vehicle == _VehicleType.atv)
            {
                DebugManager.Log(debugTitle + "ATV ligando sirene para AI! TIME " + Time.time);

                if (step._vehiclesAiForceSirens[i]._sirenON)
                {
                    VehicleATV.Instance._SirensSoundToogle(true);
                    VehicleATV.Instance._SirensVisualToogle(true);
                }
                else
                {
                    VehicleATV.Instance._SirensSoundToogle(false);
                    VehicleATV.Instance._SirensVisualToogle(false);
                }
            }
            else if (step._vehiclesAiForceSirens[i]._vehicle == _VehicleType.snowMobile)
            {
                if (step._vehiclesAiForceSirens[i]._sirenON)
                {
                    DebugManager.Log(debugTitle + "Snow Mobile ligando sirene! TIME " + Time.time);

                    VehicleSnowMobile.Instance._SirensSoundToogle(true);
                    VehicleSnowMobile.Instance._SirensVisualToogle(true);
                }
                else
                {
                    VehicleSnowMobile.Instance._SirensSoundToogle(false);
                    VehicleSnowMobile.Instance._SirensVisualToogle(false);
                }
            }
            else if (step._vehiclesAiForceSirens[i]._vehicle == _VehicleType.tracked)
            {
                if (step._vehiclesAiForceSirens[i]._sirenON)
                {
                    DebugManager.Log(debugTitle + "Tracked ligando sirene! TIME " + Time.time);

                    VehicleTracked.Instance._SirensSoundToogle(true);
                    VehicleTracked.Instance._SirensVisualToogle(true);
                }
                else
                {
                    VehicleTracked.Instance._SirensSoundToogle(false);
                    VehicleTracked.Instance._SirensVisualToogle(false);
                }
            }
        }

        // ===========================
        // ESCONDE OU MOSTRA PLAYER PARA CUTSCENE
        // ===========================
        if (step._hideMainPlayerRender)
        {
            PlayerController.Instance._HidePlayerRenderers();
        }
        else
        {
            PlayerController.Instance._ShowPlayerRenderers();
        }
        if (step._showFakePlayerRender)
        {
            PlayerCutSceneControl.Instance._ShowPlayerRenderers();
        }
        else
        {
            PlayerCutSceneControl.Instance._HidePlayerRenderers();
        }

        // Espera um tick para as ordens de mostrar caras das partes de movimento serem liberados, para nao caustar problemas
        yield return new WaitForFixedUpdate();

        // CHAMADAS DIVERSAS PARA ESPECIFIC STEPS DA MISSAO
        // Verifica ordens de comando para o cachorro
        if (step._dogsActions.Count > 0)
        {
            DebugManager.Log(debugTitle + "Mandando acoes especificas dos cachorros TIME " + Time.time);
        }
        for (int i = 0; i < step._dogsActions.Count; i++)
        {
            if (step._dogsActions[i]._teamMate == _TeamMateID.dog1 ||
                step._dogsActions[i]._teamMate == _TeamMateID.dog2)
            {
                DebugManager.Log(debugTitle + "Mandou acao para cachorro" + step._dogsActions[i]._teamMate + ", acao: " + step._dogsActions[i]._dogAction + " TIME " + Time.time);
                teamMatesInMission[(int)step._dogsActions[i]._teamMate].SendMessage("_Dog_MakeAction", step._dogsActions[i]._dogAction);
            }
        }

        // Mudanca de animacao de NPC (ja criados na cena)
        // Muda animacoes do NPC, procura os NPCInjured por tag
        if (step._newAnimsForInjureds.Count > 0)
        {
            DebugManager.Log(debugTitle + "Mudando animacoes de NPCs injureds TIME " + Time.time);
        }
        for (int i = 0; i < step._newAnimsForInjureds.Count; i++)
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag(step._newAnimsForInjureds[i]._tagToSearch);

            DebugManager.Log(debugTitle + "Produrando TAG " + step._newAnimsForInjureds[i]._tagToSearch + " e achou " + objs.Length + ", TIME " + Time.time);
            for (int a = 0; a < objs.Length; a++)
            {
                // Muda animacao do NPC
                objs[a].SendMessage("_SendAnimation", step._newAnimsForInjureds[i]._newAnim);
            }

            DebugManager.Log(debugTitle + "Alterado animacoes para " + objs.Length + " injured NPC com TAG " + step._newAnimsForInjureds[i]._tagToSearch + ", TIME " + Time.time);
        }

        // Muda localizacao, recria no map e muda animacao do NPC para pedinte
        // CRIE O PRIMEIRO COMO NEUTON (0) COM ANIM DE VIDA E DEU
        if (step._newPosToReCreateInjuredNPC.Count > 0)
        {
            DebugManager.Log(debugTitle + "Recriando NPCs injureds na cena  TIME " + Time.time);

            // Cria npcs injureds na cena
            injuredNpcsInMission = new GameObject[injuredNpcsAvailable.Length];
            for (int i = 0; i < injuredNpcsAvailable.Length; i++)
            {
                DebugManager.Log(debugTitle + "NPC INJURED recriado na cena...  TIME " + Time.time);

                GameObject temp = Instantiate(injuredNpcsAvailable[i], step._newPosToReCreateInjuredNPC[0]._newPosToCreate.position, step._newPosToReCreateInjuredNPC[0]._newPosToCreate.rotation);
                injuredNpcsInMission[i] = temp;
                temp.SendMessage("_SendAnimation", step._newPosToReCreateInjuredNPC[0]._animToPlay);
                temp.SendMessage("_Delete_SpecificObj"); // ESCONDE TUBO E MACA, TIRA OS FX TAMBER
            }
        }

        // ===========================
        // CRIACAO OBJECTO UTILITARIO DE CENA
        // Precisa ficar por aqui, mais para cima que o indice 15, pois pode ter comandos para ir embora walking junto (objeto utilitario)
        // ===========================
        if (step._actionObject != null)
        {
            Instantiate(step._actionObject);

            if (step._actionNeeded == _MissionActions.goTo_simple && step._actionObject != null)
            { currentReachLocation = MissionMarker.Instance.transform; }

            DebugManager.Log(debugTitle + "Objto de acao criado na cena TIME " + Time.time);
        }

        // ===================================================================================================================
        //  CAMERA CUTSCENE MOVIMENT, COLOCA OBJ DE MOV COMO CHILD DE OBJ EXISTENTE
        // ===================================================================================================================
        if (step._camMissionCutScene != null)
        {
            DebugManager.Log(debugTitle + "Criando movimento da camera de cutscene (MissionCamCutScene) TIME " + Time.time);
            Instantiate(step._camMissionCutScene, Vector3.zero, Quaternion.identity);
        }

        // ===================================================================================================================
        //  OBJETOS COMPLETAMENTE RANDOMS PARA A CENA
        // ===================================================================================================================
        if (step._jokersObjsToCreate.Count > 0)
        {
            DebugManager.Log(debugTitle + "Criando obj coringa para a cena TIME " + Time.time);
        }
        for (int i = 0; i < step._jokersObjsToCreate.Count; i++)
        {
            DebugManager.Log(debugTitle + "Objeto coringa criado TIME " + Time.time);
            Instantiate(step._jokersObjsToCreate[i], Vector3.zero, Quaternion.identity);
        }


        // ===================================================================================================================
        //  DESTROI ALL NPC INJURED NA CENA
        // ===================================================================================================================
        if (step._destroyNPCInjuredOnScene)
        {
            DebugManager.Log(debugTitle + "Vai destruir NPCS injured na cena TIME " + Time.time);

            for (int i = 0; i < injuredNpcsInMission.Length; i++)
            {
                Destroy(injuredNpcsInMission[i]);
            }
        }

        // ===================================================================================================================
        //  WINCH DO CHOPPER, LIGAR/DESLIGAR WINCH PARA PLAYER E TEAMMATES
        // ===================================================================================================================
        if (step._chopperWinch.Count > 0)
        {
            DebugManager.Log(debugTitle + "Deve acionar winch de chopper TIME " + Time.time);
        }

        for (int i = 0; i < step._chopperWinch.Count; i++)
        {
            // Chopper real
            if (step._chopperWinch[i]._vehicle == _VehicleType.chopper)
            {
                if (step._chopperWinch[i]._useWinch)
                {
                    DebugManager.Log(debugTitle + "Acionando winch de chopper real TIME " + Time.time);

                    if (step._chopperWinch[i]._teamMate == _TeamMateID.player)
                    {
                        VehicleChopper.Instance._Winch_SetPlayerCommanding();
                        VehicleChopper.Instance._Winch_SetPlayerSitAtDoor(step._chopperWinch[i]._playerIsSit);
                    }
                    else if (step._chopperWinch[i]._teamMate == _TeamMateID.teamMate1_Maria)
                    {
                        VehicleChopper.Instance._Winch_SetTeamMates(_TeamMateID.teamMate1_Maria);
                    }
                    else if (step._chopperWinch[i]._teamMate == _TeamMateID.teamMate2_Karl)
                    {
                        VehicleChopper.Instance._Winch_SetTeamMates(_TeamMateID.teamMate2_Karl);
                    }
                    else if (step._chopperWinch[i]._teamMate == _TeamMateID.teamMate3_Sepp)
                    {
                        VehicleChopper.Instance._Winch_SetTeamMates(_TeamMateID.teamMate3_Sepp);
                    }
                }
                else
                {
                    DebugManager.Log(debugTitle + "Desacionando winch de chopper real TIME " + Time.time);

                    VehicleChopper.Instance._Winch_HideAllTeamMates();
                }
            }
            // FAKE, CUTSCENE
            else if (step._chopperWinch[i]._vehicle == _VehicleType.choperFake)
            {
                if (step._chopperWinch[i]._useWinch)
                {
                    DebugManager.Log(debugTitle + "Acionando winch de chopper fake TIME " + Time.time);
                    VehicleChopperCutScene.Instance._Winch_On();
                }
                else
                {
                    DebugManager.Log(debugTitle + "Desacionando winch de chopper fake TIME " + Time.time);
                    VehicleChopperCutScene.Instance._Winch_Off();
                }
            }
        }

        // ===================================================================================================================
        //  CAMERA QUE FOLLOW O WINCH
        // ===================================================================================================================
        if (step._camFollowChopperWinch)
        {
            DebugManager.Log(debugTitle + "Camera vai seguir winch do chopper TIME " + Time.time);

            CameraManager.Instance._Winch_SetToFollow(VehicleChopper.Instance._winchCamTarget);
        }
        else
        {
            if (CameraManager.Instance._getWinchToCam)
            {
                DebugManager.Log(debugTitle + "Camera PAROU de seguir winch do chopper TIME " + Time.time);

                CameraManager.Instance._Winch_Stop();
            }
        }


        // ===================================================================================================================
        //  INJURED NPC ON CHOPPER wINCH
        // ===================================================================================================================
        if (step._chopperShowInjuredOnWinch)
        {
            DebugManager.Log(debugTitle + "Vai mostrar NPC injured no winch do chopper TIME " + Time.time);

            VehicleChopper.Instance._Winch_SetInjuredNpcOnWinch();
        }
        else
        {
            if (VehicleChopper.Instance._winchNpcInjuredOn)
            {
                DebugManager.Log(debugTitle + "Vai esconder NPC injured no winch do chopper TIME " + Time.time);

                VehicleChopper.Instance._Winch_HideInjuredNpcOnWinch();
            }
        }


        // ===================================================================================================================
        //  INJURED NPC DENTRO DO CHOPPER
        // ===================================================================================================================
        if (step._chopperShowInjuredInside)
        {
            DebugManager.Log(debugTitle + "Vai mostrar NPC injured dentro do chopper TIME " + Time.time);

            VehicleChopper.Instance._Injured_ActivateForMission();
        }


        // ===================================================================================================================
        //  PLAYER ON WINCH (roupas aparecem no personagem e tal)
        // ===================================================================================================================
        if (step._chopperPlayerOnWinch.Count > 0)
        {
            DebugManager.Log(debugTitle + "Deve acionar jogador pendurado no winch de chopper TIME " + Time.time);
        }

        for (int i = 0; i < step._chopperPlayerOnWinch.Count; i++)
        {
            VehicleChopper.Instance._Winch_HideAllTeamMates();

            if (step._chopperPlayerOnWinch[i]._teamMateOperatingWinch == _TeamMateID.teamMate1_Maria ||
                step._chopperPlayerOnWinch[i]._teamMateOperatingWinch == _TeamMateID.teamMate2_Karl ||
                step._chopperPlayerOnWinch[i]._teamMateOperatingWinch == _TeamMateID.teamMate3_Sepp)
            {
                DebugManager.Log(debugTitle + "Ligando team mate no controle do winch de chopper TIME " + Time.time);

                // LIGA TAMBEM TEAMMATE NO MA AND MAY, CASO SEJA ELE QUE INICIOU O WINCH
                VehicleChopper.Instance._Winch_SetTeamMates(step._chopperPlayerOnWinch[i]._teamMateOperatingWinch);
            }


            if (step._chopperPlayerOnWinch[i]._putPlayerOnWinch)
            {
                DebugManager.Log(debugTitle + "Jogador vai descer pelo winch de chopper TIME " + Time.time);

                VehicleChopper.Instance._Winch_On(); // LIGA SOM E LUZ DO WINCH, ETC
                VehicleChopper.Instance._Winch_SetPlayerHookOnWinch(true); // MEIO ESPECIAL, VAI EM VEZ DE SETAR O PLAYER NO WINCH, SO LIGA O GANCHO QUE O LEVANTA EDN
            }
            else
            {
                DebugManager.Log(debugTitle + "Jogador vai sair do winch de chopper, caso ainda esteja la TIME " + Time.time);
                VehicleChopper.Instance._Winch_Off(); // DESLIGA SOM E LUZ DO WINCH, ETC
                VehicleChopper.Instance._Winch_SetPlayerHookOnWinch(false); // "CANCELA", REMOVE O GANCHO DO PLAYER, ESPECIAL PARA ESTE CASO
            }
        }

        // ===================================================================================================================
        //  PLAYER RUNNING OUT OF CHOPPER (DOOR TRIGGERED)
        // ===================================================================================================================
        if (step._playerOutOfChopperRunning.Count > 0)
        {
            DebugManager.Log(debugTitle + "Deve acionar jogador para fora do chopper, mesmo ele ligado, trava tudo do chopper até voltar TIME " + Time.time);
        }
        for (int i = 0; i < step._playerOutOfChopperRunning.Count; i++)
        {
            // PARA SAIR
            if (step._playerOutOfChopperRunning[i]._putPlayerOut)
            {
                // Tira o hook, importante!
                VehicleChopper.Instance._Winch_SetPlayerHookOnWinch(false);

                PlayerController.Instance._Vehicle_Chopper_OutSpecial();

                PlayerController.Instance.transform.position = step._playerOutOfChopperRunning[i]._positionOfPlayer.position;
                PlayerController.Instance.transform.rotation = step._playerOutOfChopperRunning[i]._positionOfPlayer.rotation;

                _playerIsOutOfChopperRunning = true;
            }
            // PARA ENTRAR
            else
            {
                VehicleChopper.Instance._Winch_SetPlayerHookOnWinch(true);

                PlayerController.Instance._Vehicle_Chopper_GetInSpecial();

                _playerIsOutOfChopperRunning = false;
            }
        }


        // ===================================================================================================================
        //  PARA TODAS ACOES DE WINCH DO CHOPPER (VAI DESLIGAR WINCH, HOOK, ETC)
        // ===================================================================================================================
        if (step._chopperForceStopWinchActions)
        {
            DebugManager.Log(debugTitle + "Parando forçadamente todas as acoes com Winch TIME " + Time.time);

            _playerIsOutOfChopperRunning = false;
            VehicleChopper.Instance._Winch_StopAllActions();
        }

        // ===================================================================================================================
        //  LIGA LUZ DO CHOPPER
        // ===================================================================================================================
        if (VehicleChopper.Instance != null)
        {
            if (step._chopperTurnOnLight)
            {
                VehicleChopper.Instance._LightsToogle(true);
            }
            else
            {
                VehicleChopper.Instance._LightsToogle(false);
            }
        }

        // ===================================================================================================================
        //  ABRE E FECHA PORTA WINCH (E TRAVA/DESTRAVA a porta de interacao)
        // ===================================================================================================================
        if (step._chopperForceOpenWinchDoor)
        {
            DebugManager.Log(debugTitle + "ABRINDO forçadamente a porta do Winch TIME " + Time.time);
            VehicleChopper.Instance._WinchDoor_ForceOpen();
        }
        if (step._chopperForceCloseWinchDoor)
        {
            DebugManager.Log(debugTitle + "FECHANDO forçadamente a porta do Winch TIME " + Time.time);
            VehicleChopper.Instance._WinchDoor_ForceClose();
        }

        // ===================================================================================================================
        //  ABRE E FECHA PORTA DE TRAS (E TRAVA/DESTRAVA)
        // ===================================================================================================================
        if (step._chopperOpenRearDoor)
        {
            DebugManager.Log(debugTitle + "ABRINDO a porta DE TRAS do CHOPPER TIME " + Time.time);
            VehicleChopper.Instance._RearDoor_Open();
        }
        if (step._chopperCloseRearDoor)
        {
            DebugManager.Log(debugTitle + "FECHANDO porta de TRAS do CHOPPER TIME " + Time.time);
            VehicleChopper.Instance._RearDoor_Close();
        }

        // ===================================================================================================================
        //  FAKE MARKERS, jogador deve escolher para qual marker ir
        // ===================================================================================================================
        if (step._fakeMarkersCreate.Count > 0)
        {
            _fakeMarkerIsOn = true;
            DebugManager.Log(debugTitle + "Deve criar fake markers para jogador ter de escolher qual marker ir para usar item 3  TIME " + Time.time);

            for (int i = 0; i < step._fakeMarkersCreate.Count; i++)
            {
                for (int a = 0; a < step._fakeMarkersCreate[i]._positionFakeMarkers.Length; a++)
                {
                    DebugManager.Log(debugTitle + "Criou '" + (i + 1).ToString() + "' fake marker em  TIME " + Time.time);
                    Instantiate(step._fakeMarkersCreate[i]._fakeMarkerPrefab, step._fakeMarkersCreate[i]._positionFakeMarkers[a].position, step._fakeMarkersCreate[i]._positionFakeMarkers[a].rotation);
                }
            }
        }
        if (step._destroyFakeMarkers)
        {
            DebugManager.Log(debugTitle + "Destruindo fake markers, caso existam  TIME " + Time.time);
            GameObject[] fakeMarkers = GameObject.FindGameObjectsWithTag("MarkerFake");
            for (int i = 0; i < fakeMarkers.Length; i++)
            {
                Destroy(fakeMarkers[i]);
            }
        }

        // ===================================================================================================================
        //  RESETA CAMERA PRINCIPAL
        // ===================================================================================================================
        if (step._resetMainCameraPosRot)
        {
            DebugManager.Log(debugTitle + "Resetando posicao e rotacao da camera  TIME " + Time.time);
            Camera.main.transform.localPosition = Vector3.zero;
            Camera.main.transform.localRotation = Quaternion.identity;
        }

        // Mostra cena de acidente (no primeiro step espera o carregamento)
        if (step._showAcidentScene)
        {
            if (_currentStep == 0)
            { Invoke("_ShowAcidentScene", 3.0f); }
            else
            { _ShowAcidentScene(); }
        }

        // Faz o jogador olhar para um personagem
        if (step._makePlayerLookTo != _TeamMateID.nobody)
        {
            DebugManager.Log(debugTitle + "Resetando posicao e rotacao da camera  TIME " + Time.time);
            PlayerController.Instance._MakePlayerLookTo(step._makePlayerLookTo);
        }

        // Remove objeto especifico dos feridos
        if (step._deleteSpecificObjFromInjured)
        {
            DebugManager.Log(debugTitle + "DELETANDO OBJ ESPECIFICO DE FERIDO  TIME " + Time.time);
            for (int i = 0; i < injuredNpcsInMission.Length; i++)
            {
                injuredNpcsInMission[i].SendMessage("_Delete_SpecificObj");
            }
        }

        // Esconde o marker por um tempo
        if (step._delayShowingMarker)
        {
            DebugManager.Log(debugTitle + "FAZENDO DELAY DO MARKER  TIME " + Time.time);
            _HideMarker();
            _markerDisabled = true;
            Invoke("_EnableMarkerAgain", 20.0f);
        }

        // Destroi scripts de cutscene de NPC que existam na cena
        if (step._forceDestroyNpcCutsceneScripts)
        {
            DebugManager.Log(debugTitle + "FORÇANDO DESTRUIR MissionNpcCutScene existente na cena TIME " + Time.time);
            if (MissionNpcCutScene.Instance != null)
            {
                MissionNpcCutScene.Instance._ForceDestroy();
            }
        }

        // Trava o olhar do jogador num alvo enquanto usa item
        if (step._lockPlayerLook.Count > 0)
        {
            int nrItemToUse = (int)step._actionNeeded;
            if (nrItemToUse >= (int)_MissionActions.useItem0 && nrItemToUse <= (int)_MissionActions.useItem12)
            {
                DebugManager.Log(debugTitle + "TRAVANDO OLHAR DO JOGADOR PARA DETERMINADO LOCAL, nrItemToUse: " + nrItemToUse.ToString() + ", TIME " + Time.time);
                CameraManager.Instance._FixedTarget_SetTarget(step._lockPlayerLook[0]._targetLook);
            }
        }

        // Muda hora do dia em tempo real
        if (step._changeDayAspects.Count > 0)
        {
            DebugManager.Log(debugTitle + "MUDANDO DIA EM TEMPO REAL PARA " + step._changeDayAspects[0]._newDayTime.ToString() + " TIME " + Time.time);
            SceneGame.Instance._Climate_SetDaytime(step._changeDayAspects[0]._newDayTime);
        }

        // Abre e fecha porta de tras do tracked
        if (step._forceOpenTrackedRearDoor)
        {
            DebugManager.Log(debugTitle + "ABRINDO a porta DE TRAS do TRACKED TIME " + Time.time);
            VehicleTracked.Instance._RearDoor_Open();
        }
        if (step._forceCloseTrackedRearDoor)
        {
            DebugManager.Log(debugTitle + "FECHANDO porta de TRAS do TRACKED TIME " + Time.time);
            VehicleTracked.Instance._RearDoor_Close();
        }

        // Camera treme
        if (step._makeCameraShake)
        {
            DebugManager.Log(debugTitle + "FAZER CAMERA TREMER,  TIME " + Time.time);
            CameraFX.Instance._EnableDoFOnly();
            Camera.main.gameObject.AddComponent<CameraShake>();
        }

        // =========================================================================
        // Esconde ou mostra renderers dos team mates
        // =========================================================================
        if (step._teamMatesToHide.Count > 0)
        {
            DebugManager.Log(debugTitle + "ESCONDER OU FAZER APARECER TEAM MATE (RENDERER),  TIME " + Time.time);
        }
        for (int i = 0; i < step._teamMatesToHide.Count; i++)
        {
            if (step._teamMatesToHide[i]._hide)
            {
                DebugManager.Log(debugTitle + "Escondeu renderers de " + step._teamMatesToHide[i]._teamMate + ", TIME " + Time.time);
                teamMatesInMission[(int)step._teamMatesToHide[i]._teamMate].SendMessage("_HideCharacterRenderers");
            }
            else
            {
                DebugManager.Log(debugTitle + "Mostra renderers de " + step._teamMatesToHide[i]._teamMate + ", TIME " + Time.time);
                teamMatesInMission[(int)step._teamMatesToHide[i]._teamMate].SendMessage("_ShowCharacterRenderers");
            }
        }

        // =========================================================================
        // TEAM MATES FAKE DE PILOTANDO CHOPPER
        // =========================================================================
        if (step._teamMatesFakePilotingChopper.Count > 0)
        {
            DebugManager.Log(debugTitle + "ESCONDER OU FAZER APARECER TEAM MATE FAKE PILOTS NO CHOPPER,  TIME " + Time.time);
        }
        for (int i = 0; i < step._teamMatesFakePilotingChopper.Count; i++)
        {
            if (step._teamMatesFakePilotingChopper[i]._showPiloting)
            {
                VehicleChopper.Instance._TeamMate_SetDriver(step._teamMatesFakePilotingChopper[i]._teamMate);
            }
            else
            {
                VehicleChopper.Instance._TeamMate_HideAll();
            }
        }


        // COMANDOS DE FINALIZACAO (POR ULTIMO)
        // Por ultimo, caso o evento seja de completado com sucesso por ultimo
        if (step._actionNeeded == _MissionActions.FINISH_SUCCESS)
        {
            _FinishMission_Success();
            yield break;
        }
        if (step._actionNeeded == _MissionActions.FINISH_FAILURE)
        {
            _FinishMission_Failure();
            yield break;
        }


        // Espera um tick para dar prosseguimento sem causar BNUGS de snap
        yield return new WaitForFixedUpdate();

        // Avisa que ja concluiu o carregamento e que pode chamar acoes de novo
        _stepIsLoading = false;
    }

    IEnumerator _WaitForFade()
    {
        if (FadeScene.Instance != null)
        {
            while (true)
            {
                if (FadeScene.Instance == null || FadeScene.Instance._isHalfWayToFinish)
                { break; }
                else { yield return new WaitForFixedUpdate(); }
            }
        }

        // Apenas uma seguranca
        yield return new WaitForFixedUpdate();
    }

    void _HideAcidentScene()
    {
        DebugManager.Log(debugTitle + "Escondendo cena de acidente " + Time.time);

        // ESCONDE INJURED NPCS
        for (int i = 0; i < injuredNpcsInMission.Length; i++)
        {
            if (injuredNpcsInMission[i] != null)
            {
                injuredNpcsInMission[i].SetActive(false);
            }
        }

        // ESCONDE CURIOUS NPCS
        for (int i = 0; i < curiousNpcsInMission.Length; i++)
        {
            if (curiousNpcsInMission[i] != null)
            {
                curiousNpcsInMission[i].SetActive(false);
            }
        }
    }
    void _ShowAcidentScene()
    {
        DebugManager.Log(debugTitle + "Mostrando cena de acidente " + Time.time);

        // MOSTRA INJURED NPCS
        for (int i = 0; i < injuredNpcsInMission.Length; i++)
        {
            if (injuredNpcsInMission[i] != null)
            {
                injuredNpcsInMission[i].SetActive(true);
                injuredNpcsInMission[i].SendMessage("_ReSendAnimation");
            }
        }

        // MOSTRA CURIOUS NPCS
        for (int i = 0; i < curiousNpcsInMission.Length; i++)
        {
            if (curiousNpcsInMission[i] != null)
            {
                curiousNpcsInMission[i].SetActive(true);
            }
        }
    }

    void _Handle_MissionDestination()
    {
        if (minTimeToCheckDestination > 0.0f)
        {
            minTimeToCheckDestination -= Time.deltaTime;
            return;
        }
    }
    void _Handle_MissionTutorial()
    {
    }

    public void _SetDestination(Transform destination)
    {
        DebugManager.Log(debugTitle + " SETOU NOVO DESTINO! TIME " + Time.time);
        currentReachLocation = destination;
    }

    // FAILURE
    public void _FinishMission_Failure()
    {
        DebugManager.Log(debugTitle + " FALHOU MISSAO !!!!!!!!!!!!!!!!!!!!!! TIME " + Time.time);

        _missionFinished = true;

        MainManager.Instance._FadeInThenOut_Picture(_finalWindowTimer, missionData._missionStartPicture, true);

        // mando essa funcao aqui para esconder o icone vermelho de rescue time
        SoundManager.Instance._PlaySFX(4);

        // ATV Auto-fuga, lembrar de colocar os outros tipos de veliculos, caso seja o caso tambem
        VehicleATV.Instance._AutoGetOutOfVehicle();
        VehicleSnowMobile.Instance._AutoGetOutOfVehicle();
        VehicleTracked.Instance._AutoGetOutOfVehicle();
        VehicleChopper.Instance._AutoGetOutOfVehicle();

        _missionFailed = true;
        Invoke("_DestroyMission", _finalWindowTimer + 1.0f);
    }
    // SUCCESS (COMPLETED)
    public void _FinishMission_Success()
    {
        DebugManager.Log(debugTitle + " COMPLETOU MISSAO !!!!!!!!!!!!!!!!!!!!!! TIME " + Time.time);

        _missionFinished = true;

        MainManager.Instance._FadeInThenOut_Picture(_finalWindowTimer, missionData._missionStartPicture, true);

        // mando essa funcao aqui para esconder o icone vermelho de rescue time
        SoundManager.Instance._PlaySFX(3);

        // Complete mission and unlock next one automatically
        SceneGame.Instance._Mission_Finished(missionData._id);

        // ATV Auto-fuga, lembrar de colocar os outros tipos de veliculos, caso seja o caso tambem
        VehicleATV.Instance._AutoGetOutOfVehicle();
        VehicleSnowMobile.Instance._AutoGetOutOfVehicle();
        VehicleTracked.Instance._AutoGetOutOfVehicle();
        VehicleChopper.Instance._AutoGetOutOfVehicle();

        Invoke("_FinalWindow_SHOW", _final_initialTimer);
        Invoke("_DestroyMission", _finalWindowTimer + 1.0f);
    }


    public void _CheckDestination()
    {
        if (_markerDisabled)
        { return; }

        // so checa atingir target como completo depois de N segundos
        if (minTimeToCheckDestination > 0.0f)
        {
            return;
        }

        // Se o _currentMissionTarget for null, nao chama isso, mas leva em consideracao que os calculos de distancia abaixo sao em cima do X,Z em player x target
        if (currentReachLocation != null)
        {
            // Distancia do player no momento de completar a acao, esta offset:up precisa estar alinhado com o FreezeWalk do player
            float offsetUp = 0.2f;

            MissionStep missionStep = missionSteps[_currentStep];

            // Precisa scriptar o que ele faz ao chehgar no local, se coloca em posicao de rescue ou nao, etc
            // == _MissionActions.goTo_simple
            if (missionStep._actionNeeded == _MissionActions.goTo_simple)
            {
                // Magnetic object, player is put in exact position of target
                DebugManager.Log(debugTitle + "Chegou no destino marcado (A PE) TIME " + Time.time);
                PlayerController.Instance.transform.position = new Vector3(markerScript.transform.position.x, PlayerController.Instance.transform.position.y + offsetUp, markerScript.transform.position.z);
                PlayerController.Instance._FreezeCharacterForSeconds(2.0f);
                currentReachLocation = null;
                markerScript._ToogleMarker(false);

                this._OnActionEvent(_MissionActions.reachLocation_byFoot);
            }
            // Avanca equipamento no script DIRETAMENTE, NAO USE ISTO NO _stepsAnimationBlock (PORQUE NAO VAI CHEGAR NO FIM DA EXECUCAO DO BLOCO) - OU DA PRA POR ANTES DE FAZER O UPDATE DO MARKER NO STEP SEGUINTE
            else if (missionStep._actionNeeded == _MissionActions.automaticEquipGear)
            {
                // Magnetic object, player is put in exact position of target
                DebugManager.Log(debugTitle + "Chegou no destino marcado pelo MissionRePosMarker (TROCAR DE ROUPA) TIME " + Time.time);
                currentReachLocation = null;
                markerScript._ToogleMarker(false);
                this._OnActionEvent(_MissionActions.automaticEquipGear);
            }
            // Itens 0 a 9
            else if (missionStep._actionNeeded == _MissionActions.useItem0 ||
                missionStep._actionNeeded == _MissionActions.useItem1 ||
                missionStep._actionNeeded == _MissionActions.useItem2 ||
                missionStep._actionNeeded == _MissionActions.useItem3 ||
                missionStep._actionNeeded == _MissionActions.useItem4 ||
                missionStep._actionNeeded == _MissionActions.useItem5 ||
                missionStep._actionNeeded == _MissionActions.useItem6 ||
                missionStep._actionNeeded == _MissionActions.useItem7 ||
                missionStep._actionNeeded == _MissionActions.useItem8 ||
                missionStep._actionNeeded == _MissionActions.useItem9)
            {
                // Magnetic object, player is put in exact position of target
                DebugManager.Log(debugTitle + "Chegou no destino marcado pelo MissionRePosMarker (PARA USAR ITEM, DEVE INCREMENTAR OS IFS DEPOIS) TIME " + Time.time);

                PlayerController.Instance.transform.position = new Vector3(markerScript.transform.position.x, PlayerController.Instance.transform.position.y + offsetUp, markerScript.transform.position.z);
                PlayerController.Instance._FreezeCharacterForSeconds(2.0f);
                currentReachLocation = null;
                markerScript._ToogleMarker(false);
                PlayerController.Instance._SetMovement(false);
            }
            // Jogador esta dentro do ATV ou SnowMobile stretcher
            else if (missionStep._actionNeeded == _MissionActions.putNpc_onATVStretcher ||
                missionStep._actionNeeded == _MissionActions.putNpc_onSnowMobileStretcher ||
                missionStep._actionNeeded == _MissionActions.putNpc_onTeamMateStretcher ||
                missionStep._actionNeeded == _MissionActions.putNpc_onTracked)
            {
                // Magnetic object, player is put in exact position of target
                DebugManager.Log(debugTitle + "Chegou no destino marcado pelo MissionRePosMarker (COLOCAR NO STRETCHER, SEJA ATV, SNOWMOBILE OU TEAMMATE STRETCHER) TIME " + Time.time);

                PlayerController.Instance.transform.position = new Vector3(markerScript.transform.position.x, PlayerController.Instance.transform.position.y + offsetUp, markerScript.transform.position.z);
                PlayerController.Instance._FreezeCharacterForSeconds(2.0f);
                currentReachLocation = null;
                markerScript._ToogleMarker(false);
                PlayerController.Instance._SetMovement(false);
            }
            // Jogador esta no ATV como driver ou como passageiro e esta em destino (pegar doente etc). nao lembro que step eh esse (avisa team mate etc)
            else if (missionStep._actionNeeded == _MissionActions.reachLocation_byATV)
            {
                if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.atv ||
                    PlayerController.Instance._vehicleTypeDriving == _VehicleType.atvCart)
                {
                    DebugManager.Log(debugTitle + "Chegou no destino marcado pelo MissionRePosMarker (ATV ou ATV Stretcher) TIME " + Time.time);
                    currentReachLocation = null;
                    markerScript._ToogleMarker(false);
                    this._OnActionEvent(_MissionActions.reachLocation_byATV);
                }
                else
                {
                    SoundManager.Instance._PlaySFX(4);
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[45], ShowGuiMsg.DebugColor.instructions);
                }
            }
            // Jogador esta no ATV como driver ou como passageiro e esta em destino (pegar doente etc). nao lembro que step eh esse (avisa team mate etc)
            else if (missionStep._actionNeeded == _MissionActions.reachLocation_bySnowMobile)
            {
                if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.snowMobile ||
                    PlayerController.Instance._vehicleTypeDriving == _VehicleType.snowMobileCart)
                {
                    // Magnetic object, player is put in exact position of target
                    DebugManager.Log(debugTitle + "Chegou no destino marcado pelo MissionRePosMarker (SNOW MOBILE ou Stretcher) TIME " + Time.time);
                    currentReachLocation = null;
                    markerScript._ToogleMarker(false);
                    this._OnActionEvent(_MissionActions.reachLocation_bySnowMobile);
                }
                else
                {
                    SoundManager.Instance._PlaySFX(4);
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[46], ShowGuiMsg.DebugColor.instructions);
                }
            }
            else if (missionStep._actionNeeded == _MissionActions.reachLocation_byTracked)
            {
                if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.tracked ||
                    PlayerController.Instance._vehicleTypeDriving == _VehicleType.trackedAsPassenger)
                {
                    // Magnetic object, player is put in exact position of target
                    DebugManager.Log(debugTitle + "Chegou no destino marcado pelo MissionRePosMarker (tracked) TIME " + Time.time);
                    currentReachLocation = null;
                    markerScript._ToogleMarker(false);
                    this._OnActionEvent(_MissionActions.reachLocation_byTracked);
                }
                else
                {
                    SoundManager.Instance._PlaySFX(4);
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[47], ShowGuiMsg.DebugColor.instructions);
                }
            }
            else if (missionStep._actionNeeded == _MissionActions.reachLocation_byChopper)
            {
                if (PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopper ||
                    PlayerController.Instance._vehicleTypeDriving == _VehicleType.chopperAsPassenger)
                {
                    // Magnetic object, player is put in exact position of target
                    DebugManager.Log(debugTitle + "Chegou no destino marcado pelo MissionRePosMarker (CHOPPER) TIME " + Time.time);
                    currentReachLocation = null;
                    markerScript._ToogleMarker(false);
                    this._OnActionEvent(_MissionActions.reachLocation_byChopper);
                }
                else
                {
                    SoundManager.Instance._PlaySFX(4);
                    ShowGuiMsg.Instance._SetMsg(TextsManager.Instance._textsList[48], ShowGuiMsg.DebugColor.instructions);
                }
            }
            else if (missionStep._actionNeeded == _MissionActions.vehicleATV_enterAsDriver ||
                missionStep._actionNeeded == _MissionActions.vehicleSnowMobile_enterAsDriver ||
                missionStep._actionNeeded == _MissionActions.vehicleTracked_enterAsDriver ||
                missionStep._actionNeeded == _MissionActions.vehicleChopper_enterAsDriver ||
                missionStep._actionNeeded == _MissionActions.connectStretcherTo_ATV ||
                missionStep._actionNeeded == _MissionActions.connectStretcherTo_SnowMobile)
            {
                // Magnetic object, player is put in exact position of target
                DebugManager.Log(debugTitle + "Chegou no destino marcado pelo MissionRePosMarker TIME " + Time.time);

                currentReachLocation = null;
                markerScript._ToogleMarker(false);
                PlayerController.Instance.transform.position = new Vector3(markerScript.transform.position.x, PlayerController.Instance.transform.position.y + offsetUp, markerScript.transform.position.z);
                PlayerController.Instance._SetMovement(false);
            }
        }
    }


    public void _DestroyMission()
    {
        // Destroy MissionChat in MissionHUD
        if (MissionChat.Instance != null){ MissionChat.Instance._FinishChat(true); }

        // Destroy Missio stuff and re-show player controlled
        for (int i = 0; i < teamMatesInMission.Length; i++)
        {
            Destroy(teamMatesInMission[i]);
        }
        for (int i = 0; i < injuredNpcsInMission.Length; i++)
        {
            Destroy(injuredNpcsInMission[i]);
        }
        for (int i = 0; i < curiousNpcsInMission.Length; i++)
        {
            Destroy(curiousNpcsInMission[i]);
        }

        PlayerController.Instance._ShowPlayerRenderers();
        PlayerCutSceneControl.Instance._HidePlayerRenderers();
        // Return to origin
        PlayerCutSceneControl.Instance.transform.position = Vector3.zero;

        // ALL VEHICLES get out of mission
        VehicleATV.Instance._AutoGetOutOfVehicle();
        VehicleSnowMobile.Instance._AutoGetOutOfVehicle();
        VehicleTracked.Instance._AutoGetOutOfVehicle();
        VehicleChopper.Instance._AutoGetOutOfVehicle();


        // Destroy marker
        Destroy(markerScript.gameObject);

        // Destroy self
        Destroy(this.gameObject);

        // Avanca para proxima missao sempre que finaliza uma
        if (_missionFinished)
        { _CheckNextMission(); }
    }


    // This method sets the step that will be carried out in the missions calls/events
    public void _SetNextStep(int nr)
    {
        currentStep = nr;
    }
    public void _GoToNextStep()
    {
        currentStep++;

        DebugManager.Log(debugTitle + "######################################### Avancou o STEP da missao para " + currentStep + " TIME " + Time.time);

        if (FadeScene.Instance != null)
        {
            Invoke("_BeginMissionStep", MainManager.Instance._fadeTimer - 0.5f);
        }
        else
        {
            Invoke("_BeginMissionStep", 0.5f);
        }

        minTimeToCheckDestination = 2.0f;
    }

    public void _DestroyInjuredNPC_WithDelay(float delayTimer)
    {
        Invoke("_DestroyInjuredNPC", delayTimer);
    }
    public void _DestroyInjuredNPC()
    {
        DebugManager.Log(debugTitle + "Destruindo injured NPC TIME " + Time.time);
        for (int i = 0; i < injuredNpcsInMission.Length; i++)
        {
            // Destroi
            Destroy(injuredNpcsInMission[i].gameObject);
        }

        // COMANDO DIRETO, DESLIGA BLANKET DO CART E CART SNOW
        VehicleCart.Instance._BlanketGraphic_Toogle(false);
        VehicleCartSnow.Instance._BlanketGraphic_Toogle(false);
    }
    public void _SpawnVehicle(int arrayNr)
    {
        Instantiate(vehicles[arrayNr], vehiclesStartPositions[arrayNr].position, vehiclesStartPositions[arrayNr].rotation);
    }
    public void _RecreateNPCInjured(Transform newPos, _InjuredAnimationType anim)
    {
        // Cria npcs injureds na cena
        injuredNpcsInMission = new GameObject[injuredNpcsAvailable.Length];
        for (int i = 0; i < injuredNpcsAvailable.Length; i++)
        {
            GameObject temp = Instantiate(injuredNpcsAvailable[i], newPos.position, newPos.rotation);
            temp.SendMessage("_SendAnimation", anim);
            injuredNpcsInMission[i] = temp;
        }
    }
    public void _HideMarker()
    {
        markerScript.gameObject.SetActive(false);
    }
    public void _EnableMarkerAgain()
    {
        _markerDisabled = false;
        markerScript.gameObject.SetActive(true);
    }

    // Method to check if the hint siren (sirens or lightbars) texture was used, for showing siren texture on the begining of the mission, or not
    public void _HintSymbol_CheckSiren_Sound(bool command)
    {
        // Siren ON command hint
        if (_step._sendHintSirenOn && !_step._hintSirenOn_isON)
        {
            if (command == true)
            {
                _step._hintSirenOn_isON = true;
                PlayerHUD.Instance._RemoveHintSymbol_SirenSoundON();
            }
        }

        // Siren OFF command hint
        if (_step._sendHintSirenOff && !_step._hintSirenOff_isON)
        {
            if (command == false)
            {
                _step._hintSirenOff_isON = true;
                PlayerHUD.Instance._RemoveHintSymbol_SirenSoundOFF();
            }
        }

    }
    public void _HintSymbol_CheckSiren_Lights(bool command)
    {
        // Siren ON command hint
        if (_step._sendHintSirenOn && !_step._hintSirenLightsOn_isON)
        {
            if (command == true)
            {
                _step._hintSirenLightsOn_isON = true;
                PlayerHUD.Instance._RemoveHintSymbol_SirenLightsON();
            }
        }

        // Siren OFF command hint
        if (_step._sendHintSirenOff && !_step._hintSirenLightsOff_isON)
        {
            if (command == false)
            {
                _step._hintSirenLightsOff_isON = true;
                PlayerHUD.Instance._RemoveHintSymbol_SirenLightsOFF();
            }
        }
    }

    public void _Gui_FINALWINDOW()
    {
        FinalWindow.instance.SetActive(_showingFinalScreen);
        if (_showingFinalScreen == true)
        {
            string bottom_text = "";
            if (_missionTimer <= missionData._start1)
            {
                FinalWindow.instance.SetEmblem(0);
                bottom_text = TextsManager.Instance._textsList[38];
            }
            else if (_missionTimer <= missionData._start2)
            {
                FinalWindow.instance.SetEmblem(1);
                bottom_text = TextsManager.Instance._textsList[37];
            }
            else
            {
                FinalWindow.instance.SetEmblem(2);
                bottom_text = TextsManager.Instance._textsList[36];
            }

            FinalWindow.instance.SetBottomText(bottom_text);
            FinalWindow.instance.SetTopText(TextsManager.Instance._textsList[13]);
        }
    }

    void _Handle_MissionTimer()
    {
        // Timer para cada missao, tempos variam completamente por missao; 
        // atualiza timer para mission task, se ela tiver sido iniciada JA E NAO TIVER INVADIDO O FINAL BOTAO DIRECIONAL DO TAB
        if (!missionData._completed)
        {
            if (!_showingFinalScreen)
            {
                if (SceneGame.Instance._gameState != GameState.paused)
                {
                    _missionTimer += Time.deltaTime;
                }
            }
        }
    }
    void _FinalWindow_SHOW()
    {
        _showingFinalScreen = true;
    }
    void _CheckNextMission()
    {
        SceneGame.Instance._Mission_Start(CharacterManager.Instance._Mission_GetNextAvailableMission());
    }

    public _MissionActions _getCurrentActionStep { get { return missionSteps[currentStep]._actionNeeded; } }
    public int _currentStep { get { return currentStep; } }


    public Transform _cameraPlaceToPutGearEquipment { get { return cameraPlaceToPutGearEquipment; } }
    public Transform _cameraPlaceToPutGearEquipment2 { get { return cameraPlaceToPutGearEquipment2; } }
    public List<_PlayerProhibitedActions> _getProhibitedActions { get { return missionSteps[currentStep]._prohibitedActions; } }


    public int _camStationNrDesired = 1;
    public int _avalancheShowStepNr = 2;
    public int _getMissionID { get { return missionData._id; } }

    public float _finalWindowTimer = 9.0f;
    float _final_initialTimer = 1.0f;


    public MissionStep _step { get { return missionSteps[currentStep]; } }
}
