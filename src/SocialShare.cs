/*
 * Opens a browser to share GameManager's final score. One method opens Twitter's tweet intent with
 * escaped text and a language code. The other opens Facebook's feed dialog, built from fixed
 * fields.
 */
using UnityEngine;

public class SocialShare : MonoBehaviour
{
	private float finalScore;

    private string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";

    private string TWITTER_LANGUAGE = "en";

    private string textToDisplay = "I gave my very best fart for Melusina, and scored: ";

    private string TwitterLink = string.Empty;

    private string AppID = "YOUR_FACEBOOK_APP_ID";

    private string Link = "https://play.google.com/store/apps/details?id=com.example.game";

    private string Picture = "http://media.example/uploads/screenshot-01-XL.png";

    private string Caption = "Check out my amazing Sigi hi-score! See if you can do better than: ";

    private string Description = "You have fond memories of Super Mario World and Ghosts n' Goblins? Then set out to save Melusina with Knight Sigi!";


    public void ShareScoreOnTwitter()
    {
        // Reads the score from the GameManager singleton, which must exist when sharing is
        // triggered.
        finalScore = GameManager.instance.finalScore;
        // The score goes in unescaped, between the escaped prefix and an escaped newline.
        // TwitterLink is empty, so only the newline follows the score.
        Application.OpenURL(TWITTER_ADDRESS +
                 "?text=" + WWW.EscapeURL(textToDisplay) + finalScore +
                 WWW.EscapeURL("\n" + TwitterLink) +
                 "&lang=" + WWW.EscapeURL(TWITTER_LANGUAGE));

        Debug.Log("Final score is " + finalScore);

    }

    public void ShareScoreOnFacebook()
    {
                finalScore = GameManager.instance.finalScore;
                Application.OpenURL("https://www.facebook.com/dialog/feed?app_id="+AppID+"&link="+Link+"&picture="+Picture+"&caption="+Caption+finalScore+"%&description="+Description);
    }
}
