/*
 * Holds the serialized disease and therapy configuration and turns it into static lookup tables
 * indexed by enum value. DiseaseInfo describes one disease. Its phases are the entries of its
 * therapy list, each symptom says in which phases it is active, and each examination position maps
 * a body position to an item and a success prefab. Diseases.Awake builds the static therapies and
 * diseases collections that every static query reads, so the queries only work after Awake has
 * run. Throughout, a phase number is also an index into a disease's therapy array.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serialized description of one disease. The inpatient flag is not part of the serialized data;
/// Diseases.Awake sets it at runtime.
/// </summary>
[Serializable]
public class DiseaseInfo
{
    [SerializeField]
    protected string            __editorID;
    [SerializeField]
    protected DiseaseID         __id;
    [SerializeField]
    protected bool              __disabled;
    [SerializeField]
    protected string            __locaID;
    [SerializeField]
    protected string            __lexiconID;
    [SerializeField]
    protected bool              __male;
    [SerializeField]
    protected bool              __female;
    [SerializeField]
    protected ExaminationPosition[] __positions;
    [SerializeField]
    protected TherapyID[]       __therapies;
    [SerializeField]
    protected DiagnosisType     __diagnosisType;
    [SerializeField]
    protected SymptomInfo[]     __symptoms;
    [SerializeField]
    protected int               __randFactor = 10;

    public                                      DiseaseInfo         ()
    {
    }

    public DiseaseID                            id                  { get { return __id; } }
    public bool                                 disabled            { get { return __disabled; } }
    public string                               locaID              { get { return __locaID; } }
    public string                               lexiconID           { get { return __lexiconID; } }
    public bool                                 male                { get { return __male; } }
    public bool                                 female              { get { return __female; } }
    public int                                  randFactor          { get { return __randFactor; } }
    public ExaminationPosition[]                positions           { get { return __positions; } }
    public TherapyID[]                          therapies           { get { return __therapies; } }
    public DiagnosisType                        diagnosisType       { get { return __diagnosisType; } }
    public SymptomInfo[]                        symptoms            { get { return __symptoms; } }
    /// <summary>
    /// Starts false and becomes true once Diseases.Awake finds a therapy of type wait among this
    /// disease's therapies.
    /// </summary>
    public bool                                 inpatient           { get; protected set; }

    /// <summary>
    /// Phases index the therapy list, so a phase at or past its end gives false. For example, with
    /// three therapies, phase 3 returns false without looking at any symptom. Otherwise only the
    /// first entry for the symptom is consulted, and its IsActive decides the result.
    /// </summary>
    public bool                                 HasSymptom          ( Symptom _symptom,
                                                                      int _phase)
    {
        if ( _phase >= __therapies.Length) { return false; }
        for ( int cc = 0; cc < __symptoms.Length; cc++)
        {
            if ( __symptoms[cc].symptom == _symptom)
            {
                return __symptoms[cc].IsActive( _phase);
            }
        }
        return false;
    }

    /// <summary>
    /// The first matching position wins. A position that is not listed gives ItemType.none.
    /// </summary>
    public ItemType                             GetItemForPosition  ( AnimalObjectPosition _pos)
    {
        for ( int cc = 0; cc < __positions.Length; cc++)
        {
            if ( __positions[cc].position == _pos)
            {
                return __positions[cc].item;
            }
        }
        return ItemType.none;
    }

    /// <summary>
    /// Same lookup as GetItemForPosition, but an unlisted position gives null.
    /// </summary>
    public GameObject                           GetExaminationSuccessPrefab ( AnimalObjectPosition _pos)
    {
        for ( int cc = 0; cc < __positions.Length; cc++)
        {
            if ( __positions[cc].position == _pos)
            {
                return __positions[cc].examinationSuccessPrefab;
            }
        }
        return null;
    }

    /// <summary>
    /// Used in error messages: the enum name followed by the editor ID in parentheses.
    /// </summary>
    public string                               GetEditorName       ()
    {
        return id.ToString() + "(" + __editorID + ")";
    }

    /// <summary>
    /// One-way flag; nothing here clears it again.
    /// </summary>
    public void                                 MarkInpatient       ()
    {
        inpatient = true;
    }
}


/// <summary>
/// Each Awake replaces the static tables, so if several instances wake, the last one wins.
/// </summary>
public class Diseases : IGlobal
{
    [SerializeField]
    protected Therapy[]                         __therapies;
    /// <summary>
    /// Has TherapyID.COUNT slots indexed by (int)TherapyID. A slot with no configured therapy stays
    /// null.
    /// </summary>
    public static ReadOnlyCollection<Therapy>   therapies;
    [SerializeField]
    protected DiseaseInfo[]                     __diseases;
    /// <summary>
    /// Has DiseaseID.COUNT slots indexed by (int)DiseaseID. A slot with no configured disease stays
    /// null.
    /// </summary>
    public static ReadOnlyCollection<DiseaseInfo>
                                                diseases;
    [SerializeField]
    protected bool                          __skipWaitInEditor;
    /// <summary>
    /// Copied from the serialized flag during Awake.
    /// </summary>
    public static bool                      skipWaitInEditor { get; protected set; }

    
    /// <summary>
    /// The therapy table must be built first, because the disease loop validates each disease's
    /// therapies against it. A duplicate id keeps the first entry and logs an error. An id value at
    /// or above COUNT would index past the array.
    /// </summary>
    public void                                 Awake               ()
    {
        Therapy[] arrTherapies = new Therapy[ ( int)TherapyID.COUNT];
        for ( int cc = 0; cc < __therapies.Length; cc++)
        {
            if ( arrTherapies[ (int)__therapies[ cc].id] == null)
            {
                arrTherapies[ (int)__therapies[ cc].id] = __therapies[ cc];
            }
            else
            {
                Debug.LogError( "Diseases.Awake - TherapyID already set: " + __therapies[ cc].id.ToString());
            }
        }
        therapies = new ReadOnlyCollection<Therapy>( arrTherapies);

        DiseaseInfo[] arrDiseases = new DiseaseInfo[ ( int)DiseaseID.COUNT];
        for ( int cc = 0; cc < __diseases.Length; cc++)
        {
            if ( arrDiseases[ (int)__diseases[ cc].id] == null)
            {
                arrDiseases[ (int)__diseases[ cc].id] = __diseases[ cc];
            }
            else
            {
                Debug.LogError( "Diseases.Awake - DiseaseID already set: " + __diseases[ cc].id.ToString());
            }
            // Every therapy of the disease is checked: an unknown id is logged, and a therapy of
            // type wait marks the disease inpatient. This loop also runs for a duplicate disease
            // entry that was left out of the table.
            for ( int dd = 0; dd < __diseases[ cc].therapies.Length; dd++)
            {
                if ( __diseases[ cc] == null) { continue; }
                if ( therapies[ ( int)__diseases[ cc].therapies[ dd]] == null)
                {
                    Debug.LogError( "disease " + __diseases[ cc].GetEditorName() + " uses undefined therapy " + __diseases[ cc].therapies[ dd].ToString());
                }
                else if ( therapies[ ( int)__diseases[ cc].therapies[ dd]].type == TherapyType.wait)
                {
                    __diseases[ cc].MarkInpatient();
                }
            }
        }
        diseases = new ReadOnlyCollection<DiseaseInfo>( arrDiseases);

        skipWaitInEditor = __skipWaitInEditor;
    }
    
    public override void                        Init                ()
    {
    }

    /// <summary>
    /// Returns a new list with the symptoms whose IsActive holds for the phase. An unknown disease
    /// logs an error and gives an empty list. Unlike HasSymptom, this does not bound the phase by
    /// the therapy count.
    /// </summary>
    public static List<Symptom>                 GetSymptoms         ( DiseaseID _id,
                                                                      int _phase)
    {
        DiseaseInfo disease = diseases[ ( int)_id];
        List<Symptom> result = new List<Symptom>();
        if ( disease != null)
        {
            for ( int cc = 0; cc < disease.symptoms.Length; cc++)
            {
                if ( disease.symptoms[ cc].IsActive( _phase))
                {
                    result.Add( disease.symptoms[ cc].symptom);
                }
            }
        }
        else
        {
            Debug.LogError( "Diseases.GetSymtoms() - cound not find disease: " + _id);
        }
        return result;
    }

    /// <summary>
    /// Returns the therapy for the given phase. Past the last phase, the result is null and nothing
    /// is logged: for therapies [A, B], phase 1 gives B and phase 2 gives null. A therapy id with
    /// no configured therapy is logged, and its null slot is still returned.
    /// </summary>
    public static Therapy                       GetTherapy          ( DiseaseID _id,
                                                                      int _phase)
    {
        if ( diseases[ ( int)_id] == null)
        {
            Debug.LogError( "Diseases.GetTherapy() - not defined: " + _id.ToString());
            return null;
        }
        if ( _phase >= diseases[ ( int)_id].therapies.Length)
        {
            return null;
        }
        if ( therapies[ ( int)diseases[ ( int)_id].therapies[ _phase]] == null)
        {
            Debug.LogError( "Diseases.GetTherapy() - therapy not defined: " + diseases[ ( int)_id].therapies[ _phase].ToString());
        }
        return therapies[ ( int)diseases[ ( int)_id].therapies[ _phase]];
    }

    /// <summary>
    /// Returns the therapy count, which equals the number of phases, or -1 for an undefined
    /// disease.
    /// </summary>
    public static int                           GetNumPhases        ( DiseaseID _id)
    {
        if ( diseases[ ( int)_id] == null)
        {
            Debug.LogError( "Diseases.GetTherapy() - not defined: " + _id.ToString());
            return -1;
        }
        return diseases[ ( int)_id].therapies.Length;
    }

    /// <summary>
    /// Preventive diseases always use the preventive text. Other diseases use the diagnosis text
    /// once DiagnosisFound is true and the suspicion text before that. In every case %DIAGNOSIS%
    /// becomes the localized disease name, and an undefined disease gives UNKNOWN.
    /// </summary>
    public static string                        GetDiagnosisString  ( DiseaseID _id,
                                                                      int _phase)
    {
        if ( diseases[ ( int)_id] == null) { return "UNKNOWN"; }
        if ( diseases[ ( int)_id].diagnosisType == DiagnosisType.preventive)
        {
            return LocaManager.GetString( "DIAGNOSIS_PREVENTIVE").Replace( "%DIAGNOSIS%", LocaManager.GetString( diseases[ ( int)_id].locaID));
        }
        return LocaManager.GetString( DiagnosisFound( _id, _phase) ? "DIAGNOSIS_DIAGNOSIS" : "DIAGNOSIS_SUSPICION").Replace( "%DIAGNOSIS%", LocaManager.GetString( diseases[ ( int)_id].locaID));
    }

    public static bool                          DiagnosisFound      ( DiseaseID _id,
                                                                      int _phase)
    {
        // While an examination minigame is active, the phase counts as one higher, so a diagnosis
        // can count as found one phase early during it.
        int phase = MinigameManager.activeGame != null && MinigameManager.activeGame.therapy == TherapyID.examination ? ( _phase + 1) : _phase;
        if ( diseases[ ( int)_id] == null)
        {
            Debug.LogError( "Diseases.DiagnosisFound() - not defined: " + _id.ToString());
            return false;
        }
        if ( diseases[ ( int)_id].diagnosisType == DiagnosisType.preventive) { return false; }
        // Each type needs the phase to reach a fixed number. diagnosisAfterTherapy3 is found from
        // phase 3 on, or from phase 2 during an examination. diagnosisAfterFirstTherapy is found
        // from phase 1 on, or from phase 0 during an examination. Any type not listed gives false.
        switch ( diseases[ ( int)_id].diagnosisType)
        {
        case DiagnosisType.diagnosisAfterFirstTherapy:
            return phase > 0;

        case DiagnosisType.diagnosisAfterTherapy2:
            return phase > 1;

        case DiagnosisType.diagnosisAfterTherapy3:
            return phase > 2;

        case DiagnosisType.diagnosisAfterTherapy4:
            return phase > 3;

        case DiagnosisType.diagnosisAfterTherapy5:
            return phase > 4;
        }
        return false;
    }

    /// <summary>
    /// Collects the symbols of special therapies among the first _phase therapies, that is, those
    /// before the current phase. Undefined therapy ids are skipped. For example, phase 2 with
    /// [special A, plain B, special C] returns only A's symbol.
    /// </summary>
    public static List<Sprite>                  GetCompletedSpecialIcons
                                                        ( DiseaseID _id,
                                                          int _phase)
    {
        List<Sprite> result = new List<Sprite>();
        if ( diseases[ ( int)_id] == null)
        {
            Debug.LogError( "Diseases.GetTherapy() - not defined: " + _id.ToString());
            return result;
        }
        for ( int cc = 0; cc < diseases[ ( int)_id].therapies.Length; cc++)
        {
            if ( cc >= _phase) { return result; }
            if ( therapies[ ( int)diseases[ ( int)_id].therapies[ cc]] == null) { continue; }
            if ( therapies[ ( int)diseases[ ( int)_id].therapies[ cc]].isSpecial)
            {
                result.Add( therapies[ ( int)diseases[ ( int)_id].therapies[ cc]].symbol);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns undef for a therapy id with no configured therapy.
    /// </summary>
    public static TherapyType                   GetType             ( TherapyID _id)
    {
        return therapies[ ( int)_id] != null ? therapies[ ( int)_id].type : TherapyType.undef;
    }

    public static bool                          Exists              ( TherapyID _id)
    {
        return therapies[ ( int)_id] != null;
    }
}
