/*
 * Pools enemy and player bullets. Start instantiates each pool inactive under a "Bullets" object,
 * and the get methods hand out entries round-robin. destroy only deactivates a bullet so it can be
 * reused. Access goes through the static getPTR, which is null until Start has run.
 */
using UnityEngine;

public class BulletFactory : MonoBehaviour
{

	public GameObject _enemyBullet;
	public int _numberEnemyBullet;
	int _indexEnemyBullet;
	GameObject[] _enemyBulletInstantiated;

	public GameObject _playerBullet;
	public int _numberPlayerBullet;
	int _indexPlayerBullet;
	GameObject[] _playerBulletInstantiated;

	GameObject tempGameObject;


	static BulletFactory _instance;

        
        // Use this for initialization
        void Start ()
        {
		_instance = this;
		_enemyBulletInstantiated = new GameObject[_numberEnemyBullet];
		_playerBulletInstantiated = new GameObject[_numberPlayerBullet];
		GameObject bullets = new GameObject("Bullets");
		for (int i =0; i<_numberEnemyBullet; i++) {
			_enemyBulletInstantiated[i] = (GameObject)Instantiate(_enemyBullet,Vector3.zero,Quaternion.identity);
			_enemyBulletInstantiated[i].SetActive(false);
			_enemyBulletInstantiated[i].transform.parent = bullets.transform;
		}
		for (int i =0; i<_numberPlayerBullet; i++) {
			_playerBulletInstantiated[i] = (GameObject)Instantiate(_playerBullet,Vector3.zero,Quaternion.identity);
			_playerBulletInstantiated[i].SetActive(false);
			_playerBulletInstantiated[i].transform.parent = bullets.transform;
		}
        }
        
        // Update is called once per frame
        void Update ()
        {
        }

	public GameObject getPlayerBullet (Vector3 position)
	{
		// The next slot is taken even if that bullet is still active, so the oldest live bullet is
		// moved and reused. A pool size of 0 throws here.
		tempGameObject =_playerBulletInstantiated[_indexPlayerBullet++];
		tempGameObject.transform.position = position;
		tempGameObject.SetActive (true);
		// Wraps the cursor: with 5 bullets, slots 0..4 are handed out and then slot 0 comes again.
		if (_indexPlayerBullet == _numberPlayerBullet) {
			_indexPlayerBullet = 0;
		}
		return tempGameObject;
	}

	public GameObject getEnemyBullet (Vector3 position)
	{
		tempGameObject =_enemyBulletInstantiated[_indexEnemyBullet++];
        tempGameObject.transform.position = position;
        tempGameObject.SetActive (true);
		if (_indexEnemyBullet == _numberEnemyBullet) {
			_indexEnemyBullet = 0;
		}
		return tempGameObject;
	}
	/// <summary>
	/// Deactivates the bullet instead of destroying it, so the pool keeps its references valid.
	/// </summary>
	public void destroy(GameObject bullet){
		bullet.SetActive (false);
	}

	public static BulletFactory getPTR ()
	{
		return _instance;
	}
}
