/*
 * Spins a Rigidbody2D each physics step: StartRotating folds the direction's sign into Speed, and
 * FixedUpdate sets the negated angle, then adds Speed. A second StartRotating call would flip
 * Speed.
 */
using UnityEngine;

namespace Welnora.Jump.Common
{
    public class AssetRotator : MonoBehaviour
    {
        private bool _isStarted;

        private Rigidbody2D _rigidBody;

        private float _angle;

        public RotateDirection RotateDirection { get; set; }

        public float Speed { get; set; }

        private void FixedUpdate()
        {
            if (_isStarted)
            {
                _rigidBody.MoveRotation(-_angle);
                _angle += Speed;
            }
        }

        internal void StartRotating()
        {
            Speed *= (int) RotateDirection;
            _rigidBody = GetComponent<Rigidbody2D>();
            _angle = _rigidBody.rotation;
            _isStarted = true;
        }
    }
}
