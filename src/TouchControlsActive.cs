/*
 * A singleton that shows the on-screen touch controls only while the player can move. It checks
 * every physics step, but only when GameManager enables touch controls. A second instance destroys
 * its own GameObject in Awake.
 */
using UnityEngine;

public class TouchControlsActive : MonoBehaviour
{
	private PlayerController playerController;

    public GameObject myTouchControls;

    public static TouchControlsActive instance;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
        // Looked up once here, so a player that appears later is not picked up.
        playerController = FindObjectOfType<PlayerController>();
        
    }

    public void TurnOnTouchControls()
    {
        myTouchControls.SetActive(true);
    }

    public void TurnOffTouchControls()
    {
        myTouchControls.SetActive(false);
    }

    private void FixedUpdate()
    {
        // With touch controls off, nothing here changes them; the level map has no player.
        if (GameManager.instance.touchSceenControls && playerController != null)
        {
            if (playerController.canMove)
            {
                TurnOnTouchControls();
            }
            else
            {
                TurnOffTouchControls();
            }
        }
    }
}
