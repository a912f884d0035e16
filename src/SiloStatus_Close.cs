/*
 * Handles the closed, cooled-down silo. Each frame it shows the F key hint and, unless the launch
 * limit was hit, the open-gate title. F starts the parent's Spread animation when the team's robot
 * is not in sub-state 10 and fewer than two openings have been used. N hides the prompts and
 * shrinks the panel. Y is accepted only once the panel has expanded, and it asks the server to
 * open the gate. After Y, further keys are ignored for 5 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class SiloStatus_Close : SiloStatus
{
    public float timecount;
    public bool isYPressed = false;
    public bool isOverLimit = false;
    public SiloStatus_Close(SiloItem _parent) : base(_parent)
    {
        status = SiloSatusType.Close;
    }

    public override void DoUpdate()
    {
        // 直接设置参数
        parent.key.SetActive(true);
        parent.keyLable.text = "F";
        parent.info.SetActive(false);
        parent.loading.SetActive(false);
        if (!isOverLimit)
        {
            parent.title.text = LanguageManager.GetString("DartsPanel_OpenDartGate");
        }
        if (isYPressed)
        { 
            // The 5 s lockout counts frame time. At 60 fps it clears after about 300 frames, and
            // timecount then starts again from 0.
            timecount += Time.deltaTime;
            if (timecount > 5)
            {
                timecount = 0;
                isYPressed = false;
            }

        }
        else if (!isYPressed)
        {
            // All three keys wait until no panel animation is running and the middle map is
            // hidden, so a key press cannot interrupt Spread or Shrink.
            if (Input.GetKeyDown(KeyCode.F) && parent.siloAnimation == SiloAnimation.None && DataManager.Instance.isMiddleMapShow == false)
            {

                if (parent.data.ClientTeamID == 0 && data.robotsData[8].robotStatus.deathSubState != 10)
                {

                    // At two or more openings the title turns red. isOverLimit stops the default
                    // title from overwriting it on later frames.
                    if (parent.silo.opened_time_count>=2)
                    {
                        parent.title.text =  "<color=#ff0000>" +  LanguageManager.GetString("DartState_LaunchCountExceeded") + "</color>" ;
                        isOverLimit = true;
                    }
                    else
                    {
                        parent.siloAnimation = SiloAnimation.Spread;
                    }
                        
                }
                if (parent.data.ClientTeamID == 1 && data.robotsData[108].robotStatus.deathSubState != 10)
                {
                   
                    if (parent.silo.opened_time_count >= 2)
                    {
                        parent.title.text ="<color=#ff0000>" +  LanguageManager.GetString("DartState_LaunchCountExceeded") + "</color>" ;
                        isOverLimit = true;
                    }
                    else
                    {
                        parent.siloAnimation = SiloAnimation.Spread;
                    }

                }

               

            }
            if (Input.GetKeyDown(KeyCode.N) && parent.siloAnimation == SiloAnimation.None && DataManager.Instance.isMiddleMapShow == false)
            {
                parent.SetYesAndNoEnable(false);
                parent.siloAnimation = SiloAnimation.Shrink;
            }

            // A height above 300 means the panel has expanded (Spread ends at 310), so Y only
            // works after F has finished its animation.
            if (Input.GetKeyDown(KeyCode.Y) && parent.siloAnimation == SiloAnimation.None
              && DataManager.Instance.isMiddleMapShow == false
              && parent.background.rectTransform.sizeDelta.y > 300)
            {
                if (data.ClientTeamID == 0)
                {
                    if(data.robotsData[8].robotStatus.deathSubState != 10)
                    {
                        parent.ControlGate(0);
                        isYPressed = true;
                    }
                } 
                else
                {
                    if (data.robotsData[108].robotStatus.deathSubState != 10)
                    {
                        parent.ControlGate(0);
                        isYPressed = true;
                    }
                }
            }

            
        }

    }
}
