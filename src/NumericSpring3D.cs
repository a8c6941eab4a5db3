using UnityEngine;

/// <summary>
/// A damped spring that carries a Vector3 toward its target value (implicit Euler, so it stays
/// stable). Damping ratio 1 is critically damped, below 1 it overshoots; the angular frequency is
/// in radians per second. The last argument is the integration step in seconds: DumpingUpdate
/// advances by dt in steps of at most that size, so the motion does not depend on the frame rate.
/// </summary>
public class NumericSpring3D
{
    Vector3 Value;
    Vector3 Velocity;
    Vector3 TargetValue;
    float DampingRatio;
    float AngularFrequency;
    float TimeStep;

    /// <summary>
    /// Starts at rest on _Value, which is also the first target.
    /// </summary>
    public NumericSpring3D(Vector3 _Value, float _DampingRatio, float _AngularFrequency, float _TimeStep)
    {
        Value = TargetValue = _Value;
        Velocity = Vector3.zero;
        DampingRatio = _DampingRatio;
        AngularFrequency = _AngularFrequency;
        TimeStep = _TimeStep;
    }

    public void SetTargetValue(Vector3 _TargetValue)
    {
        TargetValue = _TargetValue;
    }

    public Vector3 DumpingUpdate(float dt)
    {
        while (dt > 0)
        {
            float h = Mathf.Min(dt, TimeStep);
            dt -= h;
            // Solves x' = x + h v', v' = v + h (w^2 (xt - x') - 2 z w v') for the new x' and v'.
            float f = 1 + 2 * h * DampingRatio * AngularFrequency;
            float hoo = h * AngularFrequency * AngularFrequency;
            float detInv = 1 / (f + h * hoo);
            Vector3 NewValue = (f * Value + h * Velocity + h * hoo * TargetValue) * detInv;
            Velocity = (Velocity + hoo * (TargetValue - Value)) * detInv;
            Value = NewValue;
        }
        return Value;
    }
}
