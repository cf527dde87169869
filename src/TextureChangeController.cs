/*
 * Each frame, picks the sprite-sheet texture for the current PlayerState and mirrors the object
 * horizontally to match its orientation. When the state changes, it resets the
 * AnimationController's row count, cell count, fps and time to match the new texture.
 */
using UnityEngine;

public class TextureChangeController : MonoBehaviour {
	
	public Texture2D idle;
	public Texture2D right;
	public Texture2D jump;
	public Texture2D fall;
	public Texture2D attack;
    public Texture2D death;
	public Texture2D startItem;
	
	public int textureSize = 32;
	
	private PlayerState state;
	private PlayerState.State prevState = PlayerState.State.Running;
	private AnimationController animationController;
	private Transform _transform;
	
	// Use this for initialization
	void Start () {
		state = GetComponent<PlayerState>();
		animationController = GetComponent<AnimationController>();
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch(state.state) {
			case PlayerState.State.StartItem:
				renderer.material.mainTexture = startItem;
				break;	
            // This branch runs every frame while dead, so the Health observer is added again each
            // frame. The collider stays disabled and the cell size becomes 16.
            case PlayerState.State.Dead:
                renderer.material.mainTexture = death;
				textureSize = 16;
                _transform.localScale = Vector3.one;
                animationController.addObserver(gameObject.GetComponent<Health>());
                gameObject.GetComponent<Collider>().enabled = false;
				break;
			case PlayerState.State.Running:
				renderer.material.mainTexture = right;
				break;
			case PlayerState.State.Idle:
				renderer.material.mainTexture = idle;
				break;
			case PlayerState.State.Jumping:
				renderer.material.mainTexture = jump;
				break;
			case PlayerState.State.Falling:
				renderer.material.mainTexture = fall;
				break;
		}
		
		// prevState starts as Running, so the first frame in Running does not trigger a reset.
		if(prevState != state.state) {
			prevState = state.state;
			// The number of frames is the texture height divided by the cell size: 128/32 gives 4
			// rows.
			animationController.rowCount = renderer.material.mainTexture.height/textureSize;
			animationController.totalCells = animationController.rowCount;
			// Integer division happens before rounding: 4 rows give 40/6 = 6 fps.
			animationController.fps = Mathf.CeilToInt(animationController.rowCount * 10 /6);
			animationController.time = 0;
		}
		
		if(state.orientation == PlayerState.Orientation.Right) {
			// Facing right makes the x scale negative, facing left makes it positive, and y and z
			// are always forced to 1.
			_transform.localScale = new Vector3(_transform.localScale.x > 0? -_transform.localScale.x: _transform.localScale.x, 1, 1);
		} else {
			_transform.localScale = new Vector3(_transform.localScale.x < 0? -_transform.localScale.x: _transform.localScale.x, 1, 1);	
		}
	}
}
