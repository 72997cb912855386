/*
 * Forwards skill effect IDs to a third-person SkillFXController built around a spine transform.
 * Until SetSpine receives a non-null spine, no controller exists, so SetSkillsFX calls are
 * ignored.
 */
using System;
using UnityEngine;

public class BodySkillFXController : IDisposable
{
    private Transform spine;
    
    private SkillFXController skillFXController;
    
    public void SetSkillsFX( int[] skillIds )
    {
        if( skillFXController != null )
        {
            skillFXController.SetSkillsFX( skillIds );
        }
    }
    
    public void SetSpine( Transform spine )
    {
        if( spine == null )
        {
            // A null spine leaves any earlier spine and controller in place.
            Log.Error("[BodySkillFXController:SetSpine] Spine is null");
            
            return;
        }
        
        this.spine = spine; 
        
        // Each accepted spine builds a new controller attached to that transform.
        skillFXController = new SkillFXController( SkillFXController.FXType.ThirdPerson, spine );
    }

    public void Dispose()
    {
        // Before SetSpine, no controller exists, so Dispose does nothing.
        if( skillFXController != null )
        {
            skillFXController.Dispose();
        }
    }

}
