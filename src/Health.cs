/*
 * Tracks hit points for the player and for enemies, choosing behaviour by tag, and reacts to
 * trigger contacts. Damage starts a renderer flicker that also blocks further hits. A star pickup
 * grants timed immunity with particles and a looping sound. Reaching zero ends the game for the
 * player, or scores and marks an enemy dead. Update runs the flicker and immunity countdowns
 * independently. A dead enemy is only destroyed once animationFinished is called through the
 * animation observer.
 */
using UnityEngine;

public class Health: MonoBehaviour, AnimationController.IObserver
{
    /// <summary>
    /// Added to the current high score each time this component kills an enemy, whether itself or
    /// one the immune player touches.
    /// </summary>
    public int _pointsPerDie = 100;
    public int _health;
    
    //Variables de la inmunidad
    float _inmunityTimeStamp;
    public bool _inmunity;

    //Variables Flick Damaged
    public int _numFlicks = 5;
    /// <summary>
    /// Seconds between flicker toggles. With `_numFlicks` at 5, the renderer toggles five times,
    /// and on the sixth expiry it is forced visible, so the flicker lasts six times this value.
    /// </summary>
    public float _damagedTime;
    float _damagedTimeTimeStamp;
    int _currentFlick;
    /// <summary>
    /// While true, OnTriggerEnter ignores contacts unless immunity applies, so the flicker doubles
    /// as a grace period.
    /// </summary>
    bool _damaged;

    private bool _dead;

    Transform _transform;
    ParticleSystem _starGameObject;
    public AudioClip _starSound;
    public AudioClip _addHealthSound;
    public AudioClip _deadSound;

	void Start()
	{
        _transform = transform;

		if (gameObject.tag == "Player") {
            _starGameObject = GetComponentInChildren<ParticleSystem>();
            _starGameObject.Stop();
		}
	}

	void Update()
	{
		if (_damagedTimeTimeStamp > 0f)
		{
			_damagedTimeTimeStamp -= Time.deltaTime;

			if (_damagedTimeTimeStamp <= 0f)
			{
				if (_currentFlick < _numFlicks)
				{
					_damagedTimeTimeStamp = _damagedTime;
					_currentFlick++;

					// An odd flick count leaves the renderer hidden after the last toggle, which
					// is why the closing branch turns it back on.
					renderer.enabled = !renderer.enabled;
				}
				else
				{
					renderer.enabled = true;
					_currentFlick = 0;
					_damagedTimeTimeStamp = 0f;
					_damaged = false;
				}
			}
		}

		if (_inmunityTimeStamp > 0f)
		{
			_inmunityTimeStamp -= Time.deltaTime;

			// Mirrors the star particles to match a sprite flipped by a negative x scale.
			if (_transform.localScale.x < 0f)
			{
                _starGameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			else
			{
				_starGameObject.transform.localScale = Vector3.one;
			}

			if (_inmunityTimeStamp <= 0f)
			{
				_inmunity = false;
                _starGameObject.particleSystem.Stop();
                audio.Stop();
			}
		}
	}

	public void hit(int damage)
    {
        _health -= damage;

        if (_health <= 0)
        {
            // Clamps health at zero so a hit larger than what remains never leaves a negative
            // value.
            _health = 0;
            if (gameObject.tag == "Enemy") {
				killEnemy (gameObject);
			} else {
				killPlayer();
			}
        }
        else
        {
            _damagedTimeTimeStamp = _damagedTime;
            _damaged = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // With immunity, touching an enemy kills it and touching an enemy shot returns the shot to
        // BulletFactory. No damage is taken in either case.
        if (_inmunity && (other.tag == "Enemy" || other.tag == "EnemyShot"))
        {
            if (other.tag == "EnemyShot")
               BulletFactory.getPTR().destroy(other.gameObject);
            else
                killEnemy(other.gameObject);
        }
        else if (!_damaged)
        {
            if (gameObject.tag == "Player")
            {
                // The player is hurt by anything that is not its own shot, an item, or on the
                // Plataforma layer. An enemy shot that hits is also returned to BulletFactory.
                if (other.tag != "PlayerShot" && other.tag != "Item" && other.gameObject.layer != LayerMask.NameToLayer("Plataforma"))
                {
                    hit(1);
                    
                    if (other.tag == "EnemyShot")
                        BulletFactory.getPTR().destroy(other.gameObject);                    
                }
            }
            else if (gameObject.tag == "Enemy")
            {
                // `_dead` stops a dying enemy from being hit again and scoring twice while its
                // animation plays.
                if (other.tag == "PlayerShot" && !_dead)
                {
                    hit(1);

                    BulletFactory.getPTR().destroy(other.gameObject);
                }
            }
        }
    }

    public void starCaptched(float time)
    {
        _inmunity = true;
        _inmunityTimeStamp = time;
        _starGameObject.particleSystem.Play();

        if(_starSound!= null)
        {
            audio.clip = _starSound;
            audio.loop = true;
            audio.Play();
        }
    }

    public int getHealth()
    {
        return _health;
    }

    public void addHealth()
    {
        _health++;

        // The pickup sound plays only if the audio source is idle, so it never cuts off a looping
        // star sound or a death sound.
        if(!audio.isPlaying && _addHealthSound!=null)
        {
            audio.clip = _addHealthSound;
            audio.loop = false;
            audio.Play();
        }
    }

    public void killPlayer()
    {
        GameManager.getPTR().endGame(false);
    }

    public void killEnemy(GameObject enemy)
    {
        // Matching instance IDs separates an enemy dying through hit from the player killing
        // another enemy while immune. In the second case the enemy is destroyed at once and the
        // player's `_pointsPerDie` is scored.
        if (enemy.GetInstanceID() == gameObject.GetInstanceID())
        {
            GameManager.getPTR().addCurrentHighScore(_pointsPerDie);
            gameObject.GetComponent<PlayerState>().dead();
            _dead = true;
            
            if (_deadSound != null)
            {
                audio.clip = _deadSound;
                audio.loop = false;
                audio.Play();
            }
            
        }
        else
        {
            GameManager.getPTR().addCurrentHighScore(_pointsPerDie);
            _dead = true;
            Destroy(enemy);
        }
    }

    public void animationFinished()
    {
        if (_dead)
            Destroy(gameObject);
    }
}
