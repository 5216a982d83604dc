/*
 * Groups seven string fields for one app entry, with no behavior attached.
 */
using UnityEngine;
using LitJson;

public struct AppItem{
	public string AppName;
	public string Description;
	public string IconUrl;
	public string PreviewUrl;
	public string StoreUrl;
	public string Package;
	public string IconName;
}
