/*
 * Serializable holder for a single long local time value.
 */
using System;


[Serializable]
public class SyncLocalData
{
	public long local_time;
}
