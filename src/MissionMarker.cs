using UnityEngine;

public class MissionMarker : MonoBehaviour
{
	string debugTitle = "MissionMarker: ";

    private static MissionMarker instance;            //SINGLETON

    public static MissionMarker Instance
    {
        get { return instance; }
    }

    public GameObject markerGraphic;            //objeto que representa os icones do mapa na missão final
    public Vector3 _normalScale;

    void Awake()
    {
        if (instance != null)                   //nao pode criar outro instance, nunca
        {
            Destroy(gameObject);
            return;
        }
        else { instance = this; }

        _normalScale = transform.localScale;
    }

    // Use this for initialization
    void Start()
    {
        _ToogleMarker(false);      //desliga icone do player por padrao
    }

    public void _ToogleMarker(bool value)
    {
        markerGraphic.SetActive(value);
    }

    public void _SetPosition(Vector3 pos, bool toGround = true)
    {
        transform.position = pos;

        if (toGround == false)  //nao busca o ponto do chao
        {
            return;
        }

        //achar ponto no chao
        RaycastHit hit;

        if (Physics.Raycast(transform.position, -Vector3.up, out hit))
        {
            Vector3 posNew = transform.position;
            transform.position = new Vector3(posNew.x, hit.point.y, posNew.z);
        }
    }

    public void _SetBigScale()
    {
        transform.localScale = _normalScale * 4;
    }

    public void _SetNormalScale()
    {
        transform.localScale = _normalScale;
    }
}
