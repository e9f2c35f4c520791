using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ball skins, which of them are unlocked, and the one new balls wear.
/// </summary>
public class BallManager : MonoBehaviour
{
    public static BallManager instance;

    public enum UnlockCriteria
    {
        Currency, LikeFacebook, FollowInstagram
    }

    [System.Serializable]
    public class BallSkin
    {
        public Material material;
        public UnlockCriteria unlockCriteria;
        public int price;
        /// <summary> Set in the scene for skins owned from the start. </summary>
        public bool isUnlocked;
        [System.NonSerialized]
        public BallPanel panel;
    }

    public List<BallSkin> ballSkinsList;

    [System.NonSerialized]
    public bool randomSkin;
    [System.NonSerialized]
    public BallSkin selectedSkin;

    BallSkin randomPick;

    /// <summary>
    /// In random mode one unlocked skin is picked per scene, so a ball and its mirror match.
    /// </summary>
    public BallSkin activeSkin
    {
        get
        {
            if (!randomSkin)
                return selectedSkin;
            if (randomPick == null)
                randomPick = ballSkinsList.FindAll(skin => skin.isUnlocked).GetRandom();
            return randomPick;
        }
    }

    /// <summary>
    /// Restores the unlocked skins and the saved selection: 0 is random, i is skin i-1.
    /// </summary>
    void Awake()
    {
        instance = this;

        foreach (BallSkin skin in ballSkinsList)
            skin.isUnlocked = BallIsUnlocked(skin);

        int selected = PlayerPrefs.GetInt("ballSelected", 1);
        randomSkin = selected == 0;
        selectedSkin = randomSkin ? null : GetBall(selected - 1);
    }

    public BallSkin GetBall(int i)
    {
        return i >= 0 && i < ballSkinsList.Count ? ballSkinsList[i] : null;
    }

    SaveSettingInt UnlockSave(BallSkin skin)
    {
        return new SaveSettingInt { key = "ballUnlocked" + ballSkinsList.IndexOf(skin), defaultValue = 0 };
    }

    public bool BallIsUnlocked(BallSkin skin)
    {
        return skin.isUnlocked || UnlockSave(skin).Value != 0;
    }

    public void UnlockBall(BallSkin skin)
    {
        skin.isUnlocked = true;
        UnlockSave(skin).Value = 1;
    }

    /// <summary>
    /// A random skin still to be bought with currency, or null when none is left.
    /// </summary>
    public BallSkin GetRandomLockedSkin()
    {
        List<BallSkin> locked = ballSkinsList.FindAll(skin => !skin.isUnlocked && skin.unlockCriteria == UnlockCriteria.Currency);
        return locked.Count > 0 ? locked.GetRandom() : null;
    }
}
