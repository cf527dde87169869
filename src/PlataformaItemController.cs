/*
 * Spawns an item at a platform with its ItemController disabled. When the player enters the
 * trigger while jumping, the platform swaps its texture and raises the item. Once the item is more
 * than one unit above the platform, its ItemController is enabled. `_puedoCogerItem` lets the
 * platform yield its item only once.
 */
using UnityEngine;

public class PlataformaItemController : MonoBehaviour
{
    public GameObject _item;

    GameObject _itemInstatiated;

    bool _itemCogido;

    private bool _puedoCogerItem = true;

    Transform _transform;

    public Texture2D _texturaCogida;

    public float _speedUp = 0.5f;

    void Start()
    {
        // Subtracting Vector3.back moves the item 0.01 along +z from the platform's position. The
        // item is then parented to the platform, so it follows the platform.
        _itemInstatiated = (GameObject)Instantiate(_item, transform.position - (Vector3.back * 0.01f), Quaternion.identity);

        _itemInstatiated.GetComponent<ItemController>().enabled = false;

        _transform = transform;

        _itemInstatiated.transform.parent = _transform;
    }

    void Update()
    {
        if (_itemCogido)
        {
            itemCogido();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (_puedoCogerItem)
        {
            if (other.tag == "Player")
            {
                if (other.gameObject.GetComponent<MovementController>().isJumping())
                {
                    _itemCogido = true;
                    _puedoCogerItem = false;
                 
                    renderer.material.mainTexture = _texturaCogida;
                }
            }
        }
    }

    void itemCogido()
    {
        // At the default speed of 0.5, the item needs about two seconds to climb the one unit
        // checked below.
        _itemInstatiated.transform.Translate(Vector3.up * Time.deltaTime * _speedUp);

        if (_itemInstatiated.transform.position.y - _transform.position.y >1)
        {
            _itemInstatiated.GetComponent<ItemController>().enabled = true;
            _itemCogido = false;
        }
    }
}
