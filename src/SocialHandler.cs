/*
 * Builds high-score messages and posts them to Facebook and Twitter through the Android plugin
 * classes. Init passes the Twitter keys to TwitterAndroid and initialises FacebookAndroid.
 * Facebook text goes through PostOnFacebook, which opens a feed dialog with the text as its
 * caption. Twitter text is posted only after CanPostOnTwitter confirms a login. Scores are read
 * from SavedStuff.Instance, through GetHighScore() in the "new" variants and the HighScore member
 * in the others.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialHandler
{
    public static string twitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
    public static string twitterConsumerKeySecret = "YOUR_TWITTER_CONSUMER_SECRET";

    public static string appleStoreURL = "https://itunes.apple.com/us/app/norterix-rooftop-runner/idYOUR_APP_ID?ls=1&mt=8";

    public static void Init()
    {
        TwitterAndroid.init(twitterConsumerKey,twitterConsumerKeySecret);
        FacebookAndroid.init(true);
    }
    public static void PostNewHighscoreOnFacebook()
    {
        Debug.Log("SocialHandler.PostNewHighscoreOnFacebook() >> IN");
        var normalString = "Yesss! I just got a new highscore of " + SavedStuff.Instance.GetHighScore() + " points playing Norterix Rooftop Runner for ";
        var normalString2 = "! Can you beat that?";

        // The platform word sits between the two halves, so a score of 120 gives text ending "for
        // Android! Can you beat that?".
        var AndroidString = normalString + "Android" + normalString2;
        PostOnFacebook(AndroidString);
    }

    public static void PostHighscoreOnFacebook()
    {
        Debug.Log("SocialHandler.PostHighscoreOnFacebook() >> IN");
        var normalString = "Check me out! My highscore playing Norterix Rooftop Runner for ";
        var normalString2 = " is " + SavedStuff.Instance.HighScore + "! Can you beat it?";

        var AndroidString = normalString + "Android" + normalString2;
        PostOnFacebook(AndroidString);
    }

    public static void PostNewHighscoreOnTwitter(string aStringToFulfillDelegateRequirements)
    {
        Debug.Log("SocialHandler.PostNewHighscoreOnTwitter() >> IN");

        var normalString = "I am such a boss! I just got " + SavedStuff.Instance.GetHighScore() + " points playing #NorterixRooftopRunner for ";
        var normalString2 = "! Can you beat that? ";

        // If the user is not logged in, the login dialog opens and this tweet is dropped; nothing
        // here retries it.
        if (CanPostOnTwitter())
        {
            // Unlike the Facebook path, the link is appended to the tweet text itself rather than
            // passed as a separate parameter.
            var AndroidString = normalString + "Android" + normalString2 + Game.Instance.GameConstants.UrlInAndroidPosts;
            TwitterAndroid.postStatusUpdate( AndroidString );
        }
    }

    public static void PostHighscoreOnTwitter(string aStringToFulfillDelegateRequirements)
    {
        Debug.Log("SocialHandler.PostHighscoreOnTwitter() >> IN");
        var normalString = "Check it out! My #NorterixRooftopRunner highscore on ";
        var normalString2 = " is a whopping " + SavedStuff.Instance.HighScore + " points!, What's yours? ";

        if (CanPostOnTwitter())
        {
            var AndroidString = normalString + "Android" + normalString2 + Game.Instance.GameConstants.UrlInAndroidPosts;
            TwitterAndroid.postStatusUpdate( AndroidString );
        }
    }
    static void PostOnFacebook(string aString)
    {
        // The message becomes the caption, while the link, name and picture stay the same for
        // every post.
        var dataParams =
            new Dictionary<string, string>
            {
                { "link", Game.Instance.GameConstants.UrlInAndroidPosts },
                { "name", "Norterix Rooftop Runner for Android" },
                { "picture", "http://24.media.tumblr.com/e2f0f4ccd046b8d72f553e8b78218131/tumblr_mqn8ux7Xcd1sd25bho1_100.png" },
                { "caption", aString }
            };
        FacebookAndroid.showDialog ("stream.publish", dataParams);
    }

    /// <summary>
    /// Returns true only when already logged in; otherwise it opens the login dialog as a side
    /// effect and returns false.
    /// </summary>
    static bool CanPostOnTwitter()
    {
        if (TwitterAndroid.isLoggedIn() == false)
        {
            TwitterAndroid.showLoginDialog();

            return false;
        }

        return true;
    }

}
