public abstract class BasicState
{

    protected StateID _stateID;

    protected BasicState(){
    }

    public StateID ID
    {
        get { return _stateID; }
    }

    /// <summary>
    /// load data of state only call when init
    /// </summary>
    public virtual void LoadData(){
    }

    public virtual void CheckNextState(){
    }

    public virtual void ReloadState(ReloadStateParam reloadData = null){
    }

    public virtual void ExcuseState(){
    }

    public virtual void EnterState(){
    }

    public virtual void ExitState(){
    }

    public virtual bool CanEnterState(){
        return true;
    }

}

public class NullState : BasicState {

    /// <summary>
    /// dummy state
    /// </summary>
    public NullState () {
        _stateID = StateID.NullStateID;
    }
}

/// <summary>
/// param use to reload/restart state 
/// </summary>
public class ReloadStateParam{
}

public class AtkReloadParam : ReloadStateParam{
    public bool isHitOP;
    public bool isHitBlock;

    public AtkReloadParam(bool isHitOP_, bool isHitBlock_){
        this.isHitOP = isHitOP_;
        this.isHitBlock = isHitBlock_;
    }
}

public class SuperSkillReloadParam : ReloadStateParam{
    /// <summary>
    /// check end skill
    /// </summary>
    public bool isEndSkill;

    /// <summary>
    /// check hit opponent
    /// </summary>
    public bool isHitSuperSkill;

    /// <summary>
    /// add this parameter to judge stage/scene
    /// </summary>
    public bool isLosehitFight;

    public SuperSkillReloadParam(bool isEndSkill_ = false, bool isHitSuperSkill_ = false, bool isLosehitFight_ = false){
        this.isEndSkill = isEndSkill_;
        this.isHitSuperSkill = isHitSuperSkill_;
        this.isLosehitFight = isLosehitFight_;
    }
}

public class GrabReloadParam : ReloadStateParam{
    public bool isGrab;
    /// <summary>
    /// grab skill
    /// </summary>
    public bool isGrabAtk;
}
