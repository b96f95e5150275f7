/*
 * Raises ClickEvent on mouse down over this object's collider; the empty initial handler keeps
 * Invoke from seeing null.
 */
using UnityEngine;
using System;

public class PauseButtonScript : MonoBehaviour
{
    public event Action ClickEvent = () => { };

    private void OnMouseDown()
    {
        ClickEvent.Invoke();
    }
}
