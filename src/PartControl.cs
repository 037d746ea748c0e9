/*
 * Drives one spawned part: it sweeps toward the mirrored x until tapped or until it reaches the
 * far side, then falls under physics. DropMe hands the part over: it clears focusedGameObject so
 * GameController spawns the next part, raises spawnPos by the part's height and adds score. After
 * the drop, a countdown makes the part kinematic and removes this component, so the settled stack
 * stays still.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Syladex;

public class PartControl : MonoBehaviour 
{
	/// <summary>
	/// These fields hide the inherited transform and rigidbody2D shortcuts and are filled once in
	/// Start.
	/// </summary>
	Transform transform;
	Rigidbody2D rigidbody2D;
	bool moving = true; 
	public float partSpeed = 10; 	
	Vector2 targetPos;
	public GameController gameContr;
	public bool isLastPart;
	/// <summary>
	/// True while the part is in play; DropMe sets it to false, which stops input handling and
	/// starts the freeze countdown.
	/// </summary>
	public bool check = true;
	float timer = 2;
	void Start () {
		transform = GetComponent<Transform> ();
		rigidbody2D = GetComponent<Rigidbody2D> ();
		if(isLastPart) {
			timer = 4;
		}
		// Sorting orders climb with height so newer parts draw over older ones; the children of a
		// rendered part sit one step behind it.
		if(renderer)
		{
			renderer.sortingOrder = gameContr.height + 3; 

			foreach(Transform child in transform)
			{
				if(child.renderer)
				{
					child.renderer.sortingOrder = gameContr.height + 2; 	
				}
			}
		}
		else
		{
			foreach(Transform child in transform)
			{
				if(child.renderer)
				{
					child.renderer.sortingOrder = gameContr.height + 3; 	
				}
			}
		}

		// The collider stays off while the part sweeps, and the target is the mirror of its spawn
		// x.
		collider2D.enabled = false;
		targetPos = new Vector2 (transform.position.x * -1, transform.position.y);
	}
	void Update () {
		if(check == false)
		{
		  if(timer > 0)
		  {
			timer -= Time.deltaTime;
		  }
		  if(timer <= 0)
		  {
			if(rigidbody2D.isKinematic == false)
			{
				rigidbody2D.isKinematic = true;
				Destroy(this);
			}
		  }
		}
		// The final part takes one step, drops in the same frame and starts the end sequence;
		// DropMe clears moving, so this runs only once.
		if(gameContr.currentGameState == GameController.GameStates.FinalPart && moving) {
			if (transform.position.x != targetPos.x) {
				transform.position = Vector2.MoveTowards (transform.position, targetPos, Time.deltaTime * partSpeed);
			}
			if (transform.position.x == targetPos.x) {
				partSpeed = Random.Range(5f,11f);
				targetPos.x *= -1;
			}
			DropMe();
			gameContr.EndingGame();
		}

		if ((gameContr.currentGameState == GameController.GameStates.GameInProgress && check == true) || (gameContr.currentGameState == GameController.GameStates.inMainMenu && check == true)) {
			if(moving) {
			if (transform.position.x != targetPos.x) {
					transform.position = Vector2.MoveTowards (transform.position, targetPos, Time.deltaTime * partSpeed);
				}
			// A part that crosses without a tap is destroyed. If it matches the last dropped part,
			// it adds 1 second and no score. The catch handles a lastGameObject that was already
			// destroyed.
			if (transform.position.x == targetPos.x) {
					try{
						if(gameObject.name == gameContr.lastGameObject.name)
						{
							gameContr.IncreaseScore(0,0, 1, gameObject, false);
						}
					}
					catch
					{
						print ("Oops, object already destroyed!" );
					}
					Destroy(gameObject);
				}
			}
			// Releasing outside the UI drops the part; dropping the same kind of part as the last
			// one also ends the round.
			if(Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject(-1) && gameContr.currentGameState == GameController.GameStates.GameInProgress)
			{
				if(gameObject.name == gameContr.lastGameObject.name)
				{
					gameContr.FinalPart(Localization.GetString("message_NoRepeat"));
				}
				DropMe();
			}
		}
	} 


	public void DropMe()
	{
		foreach(Transform child in transform)
		{
			if(child.animation)
			{
				child.animation.Play();
			}
		}
		rigidbody2D.isKinematic = false;
		moving = false;
		if(GetComponent<Animator>()){
			GetComponent<Animator>().SetBool("isMoving",moving);
		}
		// On ints, Random.Range(-2, 2) gives -2 to 1, so the part lands between -0.2 and 0.1 in
		// local x.
		transform.localPosition = new Vector2(Random.Range(-2, 2)/10f,transform.position.y + 1);
		collider2D.enabled = true;
		gameContr.focusedGameObject = null;
		gameContr.lastGameObject = gameObject;
		gameContr.spawnPos.y += collider2D.bounds.size.y;
		if(!isLastPart)
		{
			gameContr.IncreaseScore(1,10, 1, gameObject, true);
		}
		check = false;
		if(gameContr.currentGameState == GameController.GameStates.GameEnding)
		{
			Destroy(this);
		}
	}



}
