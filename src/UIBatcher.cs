/*
 * At Start, places the object against one of nine screen anchors. It measures the camera's visible
 * area in world units and the object's collider size, and can rescale for aspect ratio first. The
 * collider provides the size and can be destroyed after placement. OnComplete subscribers are
 * invoked once positioning finishes, and isComplete is set only when there were subscribers.
 */
using UnityEngine;

public class UIBatcher : MonoBehaviour
{
	public			Camera					UI_Camera;
	public			POSITION 				UI_Position;
	/// <summary>
	/// Offsets in multiples of the collider size: a positive fdist_x moves right and a positive
	/// fdist_y moves down.
	/// </summary>
	public			float					fdist_x;
	public			float					fdist_y;
	public			bool					isScale;
	public			bool					isBackScale;
	public			bool					isPosition = true;
	public			bool					isColliderDestroy;

	float					myScreen_x;
	float					myScreen_y;
	float					myScreen_width;
	float					myScreen_height;
	float					mySize_x;
	float					mySize_y;
	float					scaleSize;
	BoxCollider				myBox;

	[HideInInspector]		public	event	System.Action OnComplete;
	[HideInInspector]		public			bool	isComplete = false;

	public			enum	POSITION
	{
		LEFT_TOP = 0,
		LEFT_CENTER ,
		LEFT_BOTTOM ,
		MIDDLE_TOP ,
		MIDDLE_CENTER ,
		MIDDLE_BOTTOM ,
		RIGHT_TOP ,
		RIGHT_CENTER ,
		RIGHT_BOTTOM ,

	};

	void Start () 
	{
		// A collider is needed to measure size, so one is added when absent; an existing collider
		// must be a BoxCollider or a SphereCollider for the cast below to succeed.
		if( gameObject.GetComponent<Collider>() == null )
		{
			myBox = gameObject.AddComponent<BoxCollider>();
		}else{
			if ( transform.GetComponent<Collider>().GetType().ToString() == "UnityEngine.SphereCollider" ) {
				myBox = null;
			}else{
				myBox = (BoxCollider)gameObject.GetComponent<Collider>();
			}
		}

		if( UI_Camera == null )
		{
			UI_Camera = Camera.main;
		}

		// World-space screen bounds: the bottom-left origin plus full width and height, found by
		// projecting the screen's pixel corners through the camera.
		myScreen_x = UI_Camera.ScreenToWorldPoint( Vector3.zero).x;
		myScreen_y = UI_Camera.ScreenToWorldPoint ( Vector3.zero).y;
		myScreen_width = UI_Camera.ScreenToWorldPoint( new Vector3 ( Screen.width , 0 , 0 ) ).x - myScreen_x ;
		myScreen_height = UI_Camera.ScreenToWorldPoint( new Vector3 ( 0 , Screen.height , 0 ) ).y - myScreen_y ;
		
		if( isScale )
		{
			// Example: a 9:16 portrait camera has aspect 0.5625, and 0.5625 × 16/9 = 1.0, so the
			// scale is unchanged.
			scaleSize = UI_Camera.aspect * ( 16f / 9f );
			transform.localScale = new Vector3( scaleSize * transform.localScale.x , scaleSize * transform.localScale.y , 1 );
			if ( myBox != null ) {
				mySize_x = myBox.size.x * scaleSize;
				mySize_y = myBox.size.y * scaleSize;
				// The offsets are divided by the factor because they are later multiplied by the
				// already scaled size, which keeps their world distance at the original size; the
				// sphere branch skips this.
				fdist_x/=scaleSize ;
				fdist_y/=scaleSize ;
			}else{
				GetComponent<SphereCollider>().radius *= scaleSize;
				// For a sphere, the size is the diameter of the scaled radius.
				mySize_x = GetComponent<SphereCollider>().radius * 2f;
				mySize_y = GetComponent<SphereCollider>().radius * 2f;
			}
		}
		else if ( isBackScale )
		{
			scaleSize = UI_Camera.aspect * ( 16f / 9f );
			// Example: aspect 0.75 gives 1.333, then 1.333 × (2 − 1.333) ≈ 0.889, so the object
			// shrinks where the plain factor would enlarge it.
			scaleSize = scaleSize * (2f-scaleSize);
			transform.localScale = new Vector3( scaleSize * transform.localScale.x , scaleSize * transform.localScale.y , 1 );
			if ( myBox != null ) {
				mySize_x = myBox.size.x * scaleSize;
				mySize_y = myBox.size.y * scaleSize;
			}else{
				GetComponent<SphereCollider>().radius *= scaleSize;
				mySize_x = GetComponent<SphereCollider>().radius * 2f;
				mySize_y = GetComponent<SphereCollider>().radius * 2f;
			}
		}else{
			if ( myBox != null ) {
				mySize_x = myBox.size.x;
				mySize_y = myBox.size.y;
			}else{
				mySize_x = GetComponent<SphereCollider>().radius * 2f;
				mySize_y = GetComponent<SphereCollider>().radius * 2f;
			}
		}

		if ( isPosition == true ) {
			if( UI_Position == POSITION.LEFT_TOP )
			{
				// Example: screen left −5, box width 2 and fdist_x 0.5 give x = −5 + 1 + 1 = −3,
				// which puts the box's left edge 1 unit inside the screen edge.
				transform.position = new Vector3( myScreen_x + mySize_x * 0.5f + fdist_x * mySize_x , myScreen_y + myScreen_height - mySize_y * 0.5f - fdist_y * mySize_y , transform.position.z );
			}
			else if ( UI_Position == POSITION.LEFT_CENTER )
			{
				transform.position = new Vector3( myScreen_x + mySize_x * 0.5f + fdist_x * mySize_x , myScreen_y + myScreen_height * 0.5f - fdist_y * mySize_y , transform.position.z );
			}
			else if ( UI_Position == POSITION.LEFT_BOTTOM )
			{
				transform.position = new Vector3( myScreen_x + mySize_x * 0.5f + fdist_x * mySize_x , myScreen_y + mySize_y * 0.5f - fdist_y * mySize_y , transform.position.z );
			}
			else if ( UI_Position == POSITION.MIDDLE_TOP )
			{
				transform.position = new Vector3( myScreen_x + myScreen_width * 0.5f + fdist_x * mySize_x , myScreen_y + myScreen_height - mySize_y * 0.5f - fdist_y * mySize_y , transform.position.z );
			}
			else if ( UI_Position == POSITION.MIDDLE_CENTER )
			{
				transform.position = new Vector3( myScreen_x + myScreen_width * 0.5f + fdist_x * mySize_x , myScreen_y + myScreen_height * 0.5f - fdist_y * mySize_y , transform.position.z );
			}
			else if ( UI_Position == POSITION.MIDDLE_BOTTOM )
			{
				transform.position = new Vector3( myScreen_x + myScreen_width * 0.5f + fdist_x * mySize_x , myScreen_y + mySize_y * 0.5f - fdist_y * mySize_y , transform.position.z );
			}
			else if ( UI_Position == POSITION.RIGHT_TOP )
			{
				transform.position = new Vector3( myScreen_x + myScreen_width - mySize_x * 0.5f + fdist_x * mySize_x , myScreen_y + myScreen_height - mySize_y * 0.5f - fdist_y * mySize_y , transform.position.z );
			}
			else if ( UI_Position == POSITION.RIGHT_CENTER )
			{
				transform.position = new Vector3( myScreen_x + myScreen_width - mySize_x * 0.5f + fdist_x * mySize_x , myScreen_y + myScreen_height * 0.5f - fdist_y * mySize_y , transform.position.z );
			}

			else if ( UI_Position == POSITION.RIGHT_BOTTOM )
			{
				transform.position = new Vector3( myScreen_x + myScreen_width - mySize_x * 0.5f + fdist_x * mySize_x , myScreen_y + mySize_y * 0.5f - fdist_y * mySize_y , transform.position.z );
			}

		}
		// Runs after sizing and placement, since both read the collider.
		if ( isColliderDestroy == true ) {
			Destroy ( transform.GetComponent<Collider>() );
		}
		if(OnComplete != null)
		{
			OnComplete();
			isComplete = true;
		}
	}
}
