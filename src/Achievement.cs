/// <summary>
/// Plain data holder for one achievement (an identifier, a category and a text parameter), filled
/// in by AchievementManager from resource rows.
/// </summary>
public class Achievement
{
	private string mAchievementUID = string.Empty;
	private AchievementType mAchievementType;
	/// <summary>
	/// Kept as raw text; nothing here converts it to a number.
	/// </summary>
	private string mParameter = string.Empty;


	public string achievementUID 
	{
		get
		{
			return mAchievementUID;
		}
		set
		{
			mAchievementUID = value;
		}
	}

	public AchievementType achievementType 
	{
		get
		{
			return mAchievementType;
		}
		set
		{
			mAchievementType = value;
		}
	}

	public string parameter 
	{
		get
		{
			return mParameter;
		}
		set
		{
			mParameter = value;
		}
	}

}
