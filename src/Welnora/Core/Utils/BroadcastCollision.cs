/*
 * Passes every 2D trigger and collision callback of its GameObject to this object and its
 * ancestors as OnChild messages. Each message carries a CollisionInfo with the reporting object
 * and the other collider.
 */
using UnityEngine;

namespace Welnora.Core.Utils {
    public class BroadcastCollision : MonoBehaviour
	{

		//Sends messages upwords, because we need to continue execution inside the child's GO
		void OnTriggerEnter2D(Collider2D collider) 
		{
			// DontRequireReceiver stops a message with no receiver from logging an error. Trigger
			// messages leave Collision null.
			SendMessageUpwards("OnChildTriggerEnter2D", new CollisionInfo(gameObject, collider), SendMessageOptions.DontRequireReceiver);
		}


	    void OnTriggerExit2D(Collider2D collider) 
		{
			SendMessageUpwards("OnChildTriggerExit2D", new CollisionInfo(gameObject, collider), SendMessageOptions.DontRequireReceiver);
		}

		void OnTriggerStay2D(Collider2D collider) 
		{
			SendMessageUpwards("OnChildTriggerStay2D", new CollisionInfo(gameObject, collider), SendMessageOptions.DontRequireReceiver);
		}

		void OnCollisionEnter2D(Collision2D collision) 
		{
			// Collision events also pass the Collision2D, which holds the contact details.
			SendMessageUpwards("OnChildCollisionEnter2D", new CollisionInfo(gameObject, collision.collider, collision), SendMessageOptions.DontRequireReceiver);
		}


	    void OnCollisionExit2D(Collision2D collision) 
		{
			SendMessageUpwards("OnChildCollisionExit2D", new CollisionInfo(gameObject, collision.collider, collision), SendMessageOptions.DontRequireReceiver);
		}

		void OnCollisionStay2D(Collision2D collision) 
		{
			SendMessageUpwards("OnChildCollisionStay2D", new CollisionInfo(gameObject, collision.collider, collision), SendMessageOptions.DontRequireReceiver);
		}
	}
}
