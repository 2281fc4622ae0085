/*
 * Holds the saved player profile: identity, flags, level, experience, rubies, song progress and
 * purchases. Setters call NeedSave, which raises is_need_save and is_need_sync for a caller to act
 * on. When GameConsts.IS_ANTI_CHEAT is on, Level, ExpNextLevel and Ruby read non-serialized
 * copies, so InitialforSecure must run after loading, and NeedSave copies them back into the saved
 * fields. AddExpLevel gains at most one level per call. SongCoverModel marks a cover as a config
 * song or a local file.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Evvezo.Utils;

[System.Serializable]
public class PlayerDataModel
{
	/// <summary>
	/// device identifier
	/// </summary>
	string d_id = string.Empty;

	public string DeviceId
	{
		get
		{
			return d_id;
		}
		set
		{
			if (d_id != value)
			{
				d_id = value;
				NeedSave();
			}
		}
	}
	
	/// <summary>
	/// device identifier
	/// </summary>
	string d_s_n = string.Empty;

	/// <summary>
	/// A read fills in the device id when the value is empty, and the setter does not mark a save.
	/// </summary>
	public string DeviceSyncName
	{
		get
		{
			if (string.IsNullOrEmpty(d_s_n))
				d_s_n = SystemHelper.deviceUniqueID;
			return d_s_n;
		}
		set
		{
			d_s_n = value;
		}
	}
	
	public int index_update = 1;

	bool v = false;

	public bool VipUser
	{
		get
		{
			return v;
		}
		set
		{
			// Unlike the identity setters, this marks a save even when the value is unchanged;
			// RemoveAds does the same.
			v = value;
			NeedSave();
		}
	}
	bool isRemoveAds = false;

	public bool RemoveAds
	{
		get
		{
			return isRemoveAds;
		}
		set
		{
			isRemoveAds = value;
			NeedSave();
		}
	}

	string f_id = string.Empty;

	public string FacebookId
	{
		get
		{
			return f_id;
		}
		set
		{
			if (f_id != value)
			{
				f_id = value;
				NeedSave();
			}
		}
	}

	public string f_n = string.Empty;

	public string FacebookName
	{
		get
		{
			return f_n;
		}
		set
		{
			if (f_n != value)
			{
				f_n = value;
				NeedSave();
			}
		}
	}

	public string ct = string.Empty;

	public string Country
	{
		get
		{
			return ct;
		}
		set
		{
			if (ct != value)
			{
				ct = value;
				NeedSave();
			}
		}
	}

	string f_e = string.Empty;

	public string Email
	{
		get
		{
			return f_e;
		}
		set
		{
			if (f_e != value)
			{
				f_e = value;
				NeedSave();
			}
		}
	}

	int l_p_i;

	public int LastSongPlayId
	{
		get
		{
			return l_p_i;
		}
		set
		{
			if (l_p_i != value)
			{
				l_p_i = value;
				NeedSave();
			}
		}
	}

	int s;

	public int Status
	{
		get
		{
			return s;
		}
		set
		{
			if (s != value)
			{
				s = value;
				NeedSave();
			}
		}
	}

	int l;

    /// <summary>
    /// The attribute keeps this out of serialization, so it is zero after loading until
    /// InitialforSecure copies the saved field into it.
    /// </summary>
    [NonSerialized]
    int levelSecure;

	public int Level
	{
		get
		{
            if (GameConsts.IS_ANTI_CHEAT)
            {
                return levelSecure;
            }
            return l;
		}
		set
		{
            if (GameConsts.IS_ANTI_CHEAT)
            {
                if (levelSecure != value)
                {
                    levelSecure = value;

                    this.l = levelSecure;
                    NeedSave();
                }
            }
            else if (l != value)
            {
                l = value;
                NeedSave();
            }
		}
	}

	int e_n_l2;

    [NonSerialized]
    int expSecure;

	public int ExpNextLevel
	{
		get
		{
            if (GameConsts.IS_ANTI_CHEAT)
            {
                return expSecure;
            }
            return e_n_l2;
		}
		set
		{
            if (GameConsts.IS_ANTI_CHEAT)
            {
                if (expSecure != value)
                {
                    expSecure = value;
                    this.e_n_l2 = expSecure;
                    NeedSave();
                }
            }
            else
            {
                if (e_n_l2 != value)
                {
                    e_n_l2 = value;
                    NeedSave();
                }

            }
		}
	}

	int r;

    [NonSerialized]
    int rubySecure;

	public int Ruby
	{
		get
		{
            if (GameConsts.IS_ANTI_CHEAT)
            {
                return rubySecure;
            }
            return r;
		}
		set
		{
            if (GameConsts.IS_ANTI_CHEAT)
            {
                if (rubySecure != value)
                {
                    rubySecure = value;
                    this.r = rubySecure;

                    NeedSave();
                }
            }
            else
            {
                if (r != value)
                {
                    r = value;

                    NeedSave();
                }
            }
		}
	}

	SyncLocalData s_l_d;

	public SyncLocalData SyncLocalData
	{
		get
		{
			// Creates an empty instance on first read, so the getter never returns null.
			if (s_l_d == null)
				s_l_d = new SyncLocalData();

			return s_l_d;
		}
		set
		{
			if (s_l_d != value)
			{
				s_l_d = value;
				NeedSave();
			}
		}
	}

	List<PlayerSongModel> l_s_m = new List<PlayerSongModel>();

	public List<PlayerSongModel> SongData
	{
		get
		{
			return l_s_m;
		}
		set
		{
			// Marks the save before replacing the list. This getter and the other list getters
			// return the live list, so changing a list in place does not mark a save.
			NeedSave();
			l_s_m = value;
		}
	}

	List<string> s_b_m = new List<string>();

	public List<string> SongBuy
	{
		get
		{
			return s_b_m;
		}
		set
		{
			s_b_m = value;
			NeedSave();
		}
	}

	List<string> s_f_m = new List<string>();

	public List<string> FavouriteSongs
	{
		get
		{
			return s_f_m;
		}
		set
		{
			s_f_m = value;
			NeedSave();
		}
	}

	public bool is_need_save;

	public bool is_need_sync;
	
	public IapData iapData;

    
	/// <summary>
	/// Besides raising both flags, copies the anti-cheat values into the serialized fields so a
	/// save made afterwards includes them.
	/// </summary>
	public void NeedSave()
	{		
		is_need_save = true;
		is_need_sync = true;

        if (GameConsts.IS_ANTI_CHEAT)
        {
            l = levelSecure;
            e_n_l2 = expSecure;
            r = rubySecure;
        }
	}

    /// <summary>
    /// Raises only is_need_save and leaves is_need_sync as it was.
    /// </summary>
    public void NeedSaveOnly()
    {
        is_need_save = true;
        if (GameConsts.IS_ANTI_CHEAT)
        {
            l = levelSecure;
            e_n_l2 = expSecure;
            r = rubySecure;
        }
    }
    
    /// <summary>
    /// Call this after deserialization when anti-cheat is on; without it, the getters return zeros
    /// from the non-serialized fields.
    /// </summary>
    public void InitialforSecure()
    {
        Development.Log("InitialforSecure");
        if (GameConsts.IS_ANTI_CHEAT)
        {
            levelSecure = l;
            expSecure = e_n_l2;
            rubySecure = r;
        }
    }

	/// <summary>
	/// The int argument is not read; this overload also fills both device fields from
	/// SystemHelper.deviceUniqueID before Init.
	/// </summary>
	public PlayerDataModel(int init)
	{
		d_id = SystemHelper.deviceUniqueID;
		
		d_s_n = SystemHelper.deviceUniqueID;

		Init();
	}

	public PlayerDataModel()
	{
		Init();
	}

	/// <summary>
	/// Resets to a level-1 profile with zero experience and rubies, empty lists and cleared flags;
	/// the device fields, RemoveAds and LastSongPlayId are left as they are.
	/// </summary>
	public void Init()
	{
		index_update = 1;
		l = 1;
		e_n_l2 = 0;
		s = 0;
		r = 0;

        if (GameConsts.IS_ANTI_CHEAT)
        {
            levelSecure = l;
            expSecure = e_n_l2;
            rubySecure = r;
        }
		
		ct = string.Empty;
		
		f_id = string.Empty;
		
		f_n = string.Empty;
		
		f_e = string.Empty;

		l_s_m = new List<PlayerSongModel>();

		s_b_m = new List<string>();
		
		s_f_m = new List<string>();
		
		s_l_d = new SyncLocalData();

		v = false;
		
		is_need_sync = false;
		is_need_save = false;
		iapData = new IapData();
	}

	public int GetTotalStar()
	{
		int star = 0;
		for (int i = 0; i < this.SongData.Count; i++)
		{
			star += this.SongData[i].star;
		}
		return star;
	}

	public bool AddSongBuy(string id)
	{
		// A duplicate id returns false and marks no save.
		if (SongBuy.Contains(id))
			return false;

		SongBuy.Add(id);
		NeedSave();
		return true;
	}

	public bool UpdateSongDataScore(string id, int score)
	{
		bool is_changed = false;
		// A new song entry counts as a change even when score is 0; an existing entry changes only
		// for a strictly higher score, so scores never go down here.
		PlayerSongModel songModel = SongData.Find(o => o.id == id);
		if (songModel == null)
		{
			is_changed = true;			
			songModel = new PlayerSongModel(id, 0, score);
			SongData.Add(songModel);
		}

		if (songModel.score < score)
		{
			songModel.score = score;
			is_changed = true;
		}
		if (is_changed)
			NeedSave();

		return is_changed;
	}

	public bool UpdateSongDataStars(string id, int star)
	{
		bool is_changed = false;
		PlayerSongModel songModel = SongData.Find(o => o.id == id);
		if (songModel == null)
		{
			is_changed = true;
			songModel = new PlayerSongModel(id, star, 0);
			SongData.Add(songModel);
		}

		// Stars, like scores, only go up: an equal or lower value leaves the entry unchanged.
		if (songModel.star != star && songModel.star < star)
		{
			songModel.star = star;
			is_changed = true;
		}
		if (is_changed)
			NeedSave();

		return is_changed;
	}

    public List<int> AddExpLevel(int exp, bool needForce = false, bool addDouble = false)
    {
        // Zero or negative exp returns an empty list and changes nothing.
        if (exp <= 0)
            return new List<int>();
		try
		{
	        List<int> result = new List<int>();
	        ConfigUserLevelItem configLevelCurrent = Singleton<ConfigManager>.Instance.ConfigLevel.GetConfigUserByLevel(this.Level);
	        int levelMax = Singleton<ConfigManager>.Instance.ConfigLevel.GetMaxLevelInConfig();

	        // At the max level the method returns before adding exp, so experience does not build
	        // up there.
	        if (this.Level == levelMax)
	            return result;

            // Exp is added before the loop. An exception inside the loop is logged and returns an
            // empty list, but the added exp stays.
            ExpNextLevel += exp;
            int breakSafe = 0;
            while (true)
            {
                if (this.ExpNextLevel >= configLevelCurrent.expNextToLevelUp)
                {
                    // Only the first threshold crossing raises the level. Example: threshold 100,
                    // exp 80 plus 250 gives 330; subtracting 100 leaves 230 and the level rises by
                    // one. If the new threshold is 200, the next pass sees 230 at or above 200 and
                    // caps exp at 200*9/10 = 180. That is below 200, so the loop ends and returns
                    // one level.
                    if (result.Count < 1)
                    {
                        this.ExpNextLevel -= configLevelCurrent.expNextToLevelUp;
                        if (this.Level < levelMax)
                        {
                            this.Level++;
                            result.Add(this.Level);
                            configLevelCurrent = Singleton<ConfigManager>.Instance.ConfigLevel.GetConfigUserByLevel(this.Level);

                            breakSafe++;
                        }
                        else
                        {
                            break;
                        }
                        // Announced after the level and its config have been updated.
                        MessageBus.Annouce(new Message(MessageBusType.UserLevelChanged));
                    }
                    else
                    {
                        this.ExpNextLevel = (configLevelCurrent.expNextToLevelUp * 9) / 10;
                    }
                }
                else
                {
                    break;
                }

                if (breakSafe > 10)
                {
                    this.ExpNextLevel = 0;
                    break;
                }
            }
            return result;
		}
		catch (Exception e)
		{
			Debug.LogError("AddExpLevel :" + e);
			return new List<int>();
		}
    }
}


/// <summary>
/// Records where a cover comes from. InitFromConfig sets the ConfigSong type and an id;
/// InitFromPath sets the LocalSong type and a file path. Each leaves the other field as it was.
/// </summary>
[System.Serializable]
public class SongCoverModel
{
    public SongCoverModelType type;
    public string id;
    public string local_file_path = string.Empty;


    public SongCoverModel()
    {

    }

    public void InitFromConfig(string id)
    {
        type = SongCoverModelType.ConfigSong;
        this.id = id;
    }

    public void InitFromPath(string path)
    {
        type = SongCoverModelType.LocalSong;
        local_file_path = path;
    }
}
