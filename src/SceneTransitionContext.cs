/*
 * Context objects applied when moving between scenes. The base Apply does nothing. The wake-up
 * context puts the character to sleep and schedules the day start. The easel context restores the
 * living room, input and toy chest state.
 */
using System;
using UnityEngine;

public abstract class SceneTransitionContext
{
    protected SceneTransitionContext()
    { }

    public virtual void Apply()
    { } 
}

public class WakeUpSceneContext : SceneTransitionContext
{
public WakeUpSceneContext() : base(){}
    
    public override void Apply()
    {
        Debug.Log("WakeUpSceneContext::Apply");
        CharacterBehaviour.GetInstance().Sleep();
        UnityEngine.Object.FindObjectOfType<WakingUpManager>().SetSleepingState(WakingUpManager.SleepingState.Sleeping);
        Singleton<TimeController>.Instance.StartDayDelayed();
    }
}

public class EaselSceneTransitionContext : SceneTransitionContext
{
    /// <summary>
    /// Captured in the constructor, so it reflects the chest when the context is created, not when
    /// it is applied.
    /// </summary>
    private bool chestOpen;    
    public EaselSceneTransitionContext() : base()
    {
        // A ToyChest must exist in the scene when this context is constructed.
        var toyChest = GameObject.FindObjectOfType<ToyChest>();
        chestOpen = toyChest.IsOpen;
    }

    public override void Apply()
    {
        Debug.Log("Easel Scene Transition");
        var helloMiffaLivingRoom = GameObject.Find("Environments/FirstFloor/MiffyLivingRoom").GetComponent<Environment>();
        
        WorldInteractionManager.GetInstance().SuspendInput = false;
        CharacterBehaviour.GetInstance().BlockInteractions(false);
        EnvironmentManager.GetInstance().SetCurrentEnvironment(helloMiffaLivingRoom);
        CharacterBehaviour.GetInstance().Idle();

        // Reopens the chest only if it was open when the context was created.
        if (chestOpen)
        {
            var toyChest = GameObject.FindObjectOfType<ToyChest>();
            toyChest.OpenChest(false);
        }
        var audioClip = Singleton<GameConfigurationManager>.Instance.Audio.Toys.Next();
        AudioManager.GetInstance().PlayBackgroundSound(audioClip, 2f); 
    }
}
