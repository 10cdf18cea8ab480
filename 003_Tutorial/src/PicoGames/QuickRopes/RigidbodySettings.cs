using UnityEngine;
using System;

namespace PicoGames.QuickRopes
{
	/// <summary>
	/// Settings applied to the rigidbodies of a rope.
	/// </summary>
	[Serializable]
	public struct RigidbodySettings
	{
		/// <summary>
		/// Sets mass of the Rigidbody
		/// </summary>
		/// <value>mass should be a positive value</value>
		[Min(0.001f)]
		public float mass;

		/// <summary>
		/// Sets the linear drag of the rigidbody.
		/// </summary>
		/// <value>The drag should usually be kept within range (0,0.1) for most objects.</value>
		[Min(0f)]
		public float drag;
	
	
		/// <summary>
		/// Sets the angular drag of the object
		/// </summary>
		/// <value>The angular drag should usually be kept within range (0.05, 0.1) for most objects.</value>
		[Min(0f)]
		public float angularDrag;
	
		/// <summary>
		/// Controls whether physics affects the attached rigidbody
		/// </summary>
		/// <value>true for gravity to affect rigidbody</value>
		public bool useGravity;

		/// <summary>
		/// When true, physics forces and gravity stop moving the body; only script or animation
		/// moves it.
		/// </summary>
		public bool isKinematic;
		
		/// <summary>
		/// Smooths the rendered motion between physics steps.
		/// </summary>
		public RigidbodyInterpolation interpolate;
		
		public CollisionDetectionMode collisionDetection;
		
		[SerializeField]
		public RigidbodyConstraints constraints;
		
		/// <summary>
		/// Range limits only Inspector edits; values set from code are not clamped to 6..100.
		/// </summary>
		[Range(6, 100)]
		public int solverCount;
	}
}
