/*
 * Loads objects by bundle name and passes them to a callback. First it loads everything under that
 * name from Resources, then numbered asset bundle files from the platform folder in streaming
 * assets. The coroutine requests name_0000.unity3d, name_0001.unity3d and so on, and calls the
 * listener once per bundle found. It stops at the first request that returns no bytes or runs past
 * the time limit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using ElneRex;

namespace ElneRex.EasyResource
{
	public class cResourceManager : cBaseManager
	{
		public delegate void OnObjectLoadedDelegate( string bundleName, UnityEngine.Object[] templateList );

		private string m_Platform;

		protected override void OnInitialise()
		{
			// The platform folder is fixed to Android.
			m_Platform = "Android";
		}

		void LoadLocalResources( string bundleName, OnObjectLoadedDelegate listener )
		{
			List< UnityEngine.Object > rList = new List<UnityEngine.Object>();

			UnityEngine.Object[] templateList = Resources.LoadAll< UnityEngine.Object >( bundleName );

			rList = new List<UnityEngine.Object>( templateList );

			listener( bundleName, rList.ToArray() );
		}

		IEnumerator GetAssetBundleCoroutine( string bundleName, OnObjectLoadedDelegate listener )
		{
			// Local Resources are delivered first and synchronously, before any bundle request.
			LoadLocalResources( bundleName, listener );

			// Covers a call made before OnInitialise has set the platform.
			if ( m_Platform == null ) OnInitialise();

			string relativePath = Path.Combine( m_Platform, bundleName );
			
			// The 3 second limit covers all bundles of one request together, since elapsedTime is
			// never reset inside the loop.
			float elapsedTime = 0.0f;

			int index = 0;

			while ( true )
			{
				
				// The index starts at 0 and rises on each pass, so the first request is for
				// name_0000.unity3d.
				string fullName = GetFullName( bundleName, index++ );
				string fullPath = GetPath( fullName );
				WWW www = new WWW( fullPath );
				
				while ( !www.isDone )
				{
					elapsedTime += Time.deltaTime;
					
					if ( elapsedTime >= 3.0f )
					{
						ResourceTimedOut( relativePath );
						yield break;
					}
					
					yield return null;
				}
				
				// Any response with no bytes ends the coroutine, so the first missing number stops
				// the search.
				if ( www.isDone && www.bytesDownloaded > 0 )
				{
					listener( bundleName, www.assetBundle.LoadAllAssets() );
				}
				else
				{
					ResourceLoadFailed(fullPath);
					yield break;
				}
			}


		}

		void ResourceTimedOut( string templateName )
		{
			Debug.LogError("ResourceManager::ResourceTimedOut: " + templateName );
		}
		
		void ResourceLoadFailed( string templateName )
		{
		}
		
		public void GetResource( string bundleName, OnObjectLoadedDelegate listener)
		{
			StartCoroutine( GetAssetBundleCoroutine( bundleName, listener ) );
		}
		
		string GetFullName( string baseName, int index )
		{
			// The index is zero-padded to four digits, so ("ui", 7) gives "ui_0007.unity3d".
			return string.Format("{0}_{1:0000}.unity3d", baseName, index );
		}
		
		string GetPath( string relativePath )
		{
			
			string platformPath = Path.Combine( Application.streamingAssetsPath, m_Platform );
			
			if ( Application.streamingAssetsPath.Contains("://"))
			{
				return Path.Combine( platformPath, relativePath );
			}
			else
			{
				return Path.Combine( string.Format("file://{0}", platformPath ), relativePath );
			}
			
		}
	}
}
