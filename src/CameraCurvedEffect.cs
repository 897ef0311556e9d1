/*
 * Drives the global shader values _CurveOffset and _CurveDist from this component's fields.
 * Enabling writes the normal values and disabling zeroes them. Each frame, Update writes them
 * according to butterflyLerpType, which OnButterflyStart and OnButterflyEnd set along with a start
 * time from the master time source.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraCurvedEffect : MonoBehaviour
{
    public Vector4 curveOffset = new Vector4(-15, -15, 0, 0);
    public Vector4 butterflyCurveOffset = new Vector4(-30, -30, 0, 0);
    public float curveDist = 100;
    public float butterflyCurveDist = 100;

    protected float butterflyTimestamp;
    /// <summary>
    /// 0 writes the normal values, 1 blends toward the butterfly values, and -1 blends back.
    /// </summary>
    protected int butterflyLerpType;

    void OnEnable()
    {
        Shader.SetGlobalVector("_CurveOffset", curveOffset);
        Shader.SetGlobalFloat("_CurveDist", curveDist);
    }

    void OnDisable()
    {
        Shader.SetGlobalVector("_CurveOffset", Vector4.zero);
        Shader.SetGlobalFloat("_CurveDist", 0);
    }

    void Update()
    {
        switch (butterflyLerpType)
        {
            case 0:
                Shader.SetGlobalVector("_CurveOffset", curveOffset);
                Shader.SetGlobalFloat("_CurveDist", curveDist);
                break;
            case 1:
                // Elapsed time is clamped to one unit, so at 0.5 the first offset component is
                // -22.5. After that the butterfly values hold until OnButterflyEnd.
                float time = (TimeManager.Instance.MasterSource.TotalTime - butterflyTimestamp);
                Shader.SetGlobalVector("_CurveOffset", Vector3.Lerp(curveOffset, butterflyCurveOffset, Mathf.Clamp01(time)));
                Shader.SetGlobalFloat("_CurveDist", Mathf.Lerp(curveDist, butterflyCurveDist, Mathf.Clamp01(time)));
                break;
            case -1:
                time = (TimeManager.Instance.MasterSource.TotalTime - butterflyTimestamp);
                Shader.SetGlobalVector("_CurveOffset", Vector3.Lerp(butterflyCurveOffset, curveOffset, Mathf.Clamp01(time)));
                Shader.SetGlobalFloat("_CurveDist", Mathf.Lerp(butterflyCurveDist, curveDist, Mathf.Clamp01(time)));
                // Only the reverse blend returns to state 0.
                if (time >= 1)
                    butterflyLerpType = 0;
                break;
        }
    }

    void OnButterflyStart()
    {
        // Update measures the blend from this timestamp.
        butterflyTimestamp = TimeManager.Instance.MasterSource.TotalTime;
        butterflyLerpType = 1;
    }

    void OnButterflyEnd()
    {
        butterflyTimestamp = TimeManager.Instance.MasterSource.TotalTime;
        butterflyLerpType = -1;
    }
}
