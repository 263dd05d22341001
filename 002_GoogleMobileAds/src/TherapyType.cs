/// <summary>
/// TherapyType lists therapy kinds, with undef as the zero default. COUNT takes the value 23, the
/// number of members before it.
/// </summary>
public enum TherapyType
{
    undef,
    none,

    care,

    examination,

    wait,

    discharge,

    medication,
    ointment,

    weigh,

    wash,

    sample,

    patch,

    bandage,

    microscope,

    takeTemperature,

    injection,

    disinfection,

    pick,

    xray,

    suturation,

    spirometry,
    
    ultrasonic,

    cardiogram,

    COUNT
}
