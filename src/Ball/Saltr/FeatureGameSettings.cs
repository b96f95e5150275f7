/*
 * Exposes four float tuning values, gravity, mass, force and a velocity cancellation time, read
 * from the feature's _data dictionary. Each getter calls InitIfNotReady before returning its
 * field, and Init parses all four together from the keys Gravity, Mass, Force and
 * VelocityCancellationTime.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ball.Saltr
{
		    public class FeatureGameSettings : Feature
		    {
		    		public const string Token = "GameSettings";
		    		public const string CancellationTimeToken = "VelocityCancellationTime";
		
		    		private float _gravity;
		    		private float _mass;
		    		private float _force;
		    		private float _cancellationTime;
		
		    		public float CancellationTime
		    		{
		    				get
		    				{
		    						InitIfNotReady();
		    						return _cancellationTime;
		    				}
		    		}
		    
		    		public float Gravity
		    		{
		    				get
		    				{
		    						InitIfNotReady();
		    						return _gravity;
		    				}
		    		}
		    
		    		public float Mass
		    		{
		    				get
		    				{
		    						InitIfNotReady();
		    						return _mass;
		    				}
		    		}
		    
		    		public float Force
		    		{
		    				get
		    				{
		    						InitIfNotReady();
		    						return _force;
		    				}
		    		}
		
		    		/// <summary>
		    		/// Reports the result through NotifyBugsnagIfInvalid under the name
		    		/// GameSettingsValidationFailed, then returns it.
		    		/// </summary>
		    		public static bool Validate (Dictionary<string,object> gameSettings)
	        {
	            bool valid = true;
	            try
	            {
		    						
	            }
	            catch
		    						{
	                valid = false;
	            }
				
	            NotifyBugsnagIfInvalid("GameSettingsValidationFailed", valid);
	            return valid;
	        }
			
	        protected override void Init()
	        {
		    						// A missing key throws from the dictionary indexer, and
		    						// non-numeric text throws from float.Parse, which reads with
		    						// the current culture's number format.
		    						_gravity = float.Parse(_data["Gravity"].ToString());
		    						_mass = float.Parse(_data["Mass"].ToString());
		    						_force = float.Parse(_data["Force"].ToString());
		    						_cancellationTime = float.Parse(_data[CancellationTimeToken].ToString());
	        }
		    }
}
