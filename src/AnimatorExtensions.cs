/*
 * Reports whether the Animator has a parameter whose name matches exactly, scanning its parameters
 * in order.
 */
using UnityEngine;

public static class AnimatorExtensions
{
		public static bool ContainsParam(this Animator _Anim , string _ParamName)
		{
				foreach (AnimatorControllerParameter param in _Anim.parameters )
				{
					if( param.name == _ParamName )
					{
						return true;
					}
				}
				return false;
		}
}
