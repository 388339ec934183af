/// <summary>
/// Choices for which rigidbody and transform parts to synchronize, how ownership can change, and
/// the phases of an air-time sequence.
/// </summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}

public enum OnSerializeTransform
{
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All
}

public enum OwnershipOption
{
    Fixed,
    Takeover,
    Request
}

public enum AirPhase
{
    Idle,
    FadeIn,
    AirTime,
    Landed,
    FadeOut
}
