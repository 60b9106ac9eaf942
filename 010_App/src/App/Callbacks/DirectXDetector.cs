/*
 * Tries once to load a DirectX playback assembly and caches whether that succeeded in a static
 * nullable flag.
 */
using System;
using System.Reflection;

namespace App.Callbacks
{
	public class DirectXDetector
	{
		private static bool? m_IsAvailable = null;
		
		public static bool IsAssemblyAvailable()
		{
			if (!DirectXDetector.m_IsAvailable.HasValue)
			{
				try
				{
					Assembly.Load("Microsoft.DirectX.AudioVideoPlayback, Version=1.0.2902.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
					
					DirectXDetector.m_IsAvailable = true;
				}
				catch
				{
					// Any load failure is cached as false, so later calls never retry the load.
					DirectXDetector.m_IsAvailable = false;
				}
			}
			
			return DirectXDetector.m_IsAvailable.Value;
		}
	}
}
