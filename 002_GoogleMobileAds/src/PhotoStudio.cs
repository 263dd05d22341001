/*
 * Takes off-screen photos of animals one at a time and stores them as PNG files that can be loaded
 * back as sprites. MakePhoto puts requests in a queue and switches the studio object on. Update
 * and LateUpdate then move the front request through the State values over several frames: show
 * the set, pose the animal, aim the camera, render, call back, then remove it. When the queue is
 * empty the object switches itself off. The save, load and delete helpers share one path scheme
 * through GetSavePath.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Receives the animal and its rendered photo, or null when the photo could not be taken.
/// </summary>
public delegate void PhotoDelegate(AnimalData _animal, Texture2D _photo);

//-----------------------------------------------------------------------------//
//	Class PhotoStudio
//-----------------------------------------------------------------------------//
public class PhotoStudio : MonoBehaviour
{
    #region Members

    /// <summary>
    /// Steps of the per-frame sequence for the front queue entry. Update and LateUpdate read and
    /// advance the step, and each step normally takes one frame, which gives the animator and
    /// camera time to settle before the render. prepare is never assigned by this class.
    /// </summary>
    public enum State
    {
        wait,
        prepare,
        ready,
        set,
        go,
        photo,
        remove
    }

    /// <summary>
    /// Camera used only for off-screen renders; it is kept inactive between photos.
    /// </summary>
    [SerializeField]
    protected Camera photoCam;

    /// <summary>
    /// One entry per photo type, found by GetSetup; each entry holds the sets that can be chosen
    /// for a shot.
    /// </summary>
    [SerializeField]
    protected AnimalPhotoSetup[] setupInfos;

    /// <summary>
    /// Static, so every call and both update methods see one shared step of the sequence.
    /// </summary>
    protected static State state;
    /// <summary>
    /// Assigned in Start; MakePhoto goes through it, so it needs Start to have run first.
    /// </summary>
    protected static PhotoStudio instance = null;

    /// <summary>
    /// Queue of requests; only index 0 is ever worked on, and it is removed once its photo is done
    /// or has failed.
    /// </summary>
    protected List<PendingPhoto> pending = new List<PendingPhoto>();

    #endregion

    #region Methods

    //---------------------------------------------------------------------------------//
    //	Methods
    //---------------------------------------------------------------------------------//
    void Start()
    {
        // Registers the scene's studio for the static MakePhoto.
        instance = this;
        // The camera and all sets start hidden; each set is shown only while its own photo is in
        // progress.
        photoCam.gameObject.SetActive(false);
        for (int i = 0; i < setupInfos.Length; i++)
        {
            for (int sets = 0; sets < setupInfos[i].photoSets.Length; sets++)
            {
                setupInfos[i].photoSets[sets].SetActive(false);
            }
        }
    }

    //---------------------------------------------------------------------------------//
    //	Update
    //---------------------------------------------------------------------------------//
    void Update()
    {
        // Clears the entry that was finished in the previous frame before anything else, so the
        // next request can start in this same frame.
        if (state == State.remove)
        {
            pending[0].set.SetActive(false);
            pending.RemoveAt(0);
            photoCam.gameObject.SetActive(false);
            state = State.wait;
        }

        // With nothing left in the queue the studio switches itself off; MakePhoto switches it
        // back on.
        if (pending.Count < 1)
        {
            state = State.wait;
            gameObject.SetActive(false);
            return;
        }

        if (state == State.wait)
        {
            // Shows the chosen set and places the animal at the set's anchor with its local
            // transform reset, so every shot frames it the same way.
            pending[0].set.SetActive(true);
            pending[0].animal.transform.SetParent(pending[0].set.animalPosition.transform, false);
            pending[0].animal.transform.localPosition = Vector3.zero;
            pending[0].animal.transform.localRotation = Quaternion.identity;
            pending[0].animal.transform.localScale = Vector3.one;
            state = State.ready;
        }
        else if (state == State.ready)
        {
            // The set names which camera target on the animal to use; an animal without that
            // target cannot be photographed.
            CameraTarget camPos = pending[0].animal.animalObjects.GetObjectComponent<CameraTarget>(pending[0].set.camPosition);
            if (camPos == null)
            {
                Debug.LogError("AnimalPhotographer.MakePhoto - no cam position photoPositionPortrait in animal " + pending[0].animal.animalName);
                // Reports the failure at once with a null photo and goes straight to removal,
                // skipping the render.
                pending[0].callback(pending[0].animal, null);
                state = State.remove;
                return;
            }

            // Sets the animator parameter to -1 and restarts the set's pose from time 0, so the
            // animal holds a fixed pose instead of playing its normal behaviour.
            pending[0].animal.GetComponent<Animator>().SetInteger("state", -1);
            pending[0].animal.GetComponent<Animator>().Play(pending[0].set.animatorState, 0, 0);
            camPos.Apply(photoCam);
            state = State.set;
        }
        else if (state == State.set)
        {
            // Waits one more frame; LateUpdate then spends a further frame on go before it
            // renders.
            state = State.go;
        }
    }

    //---------------------------------------------------------------------------------//
    //	MakePhoto
    //---------------------------------------------------------------------------------//
    public static void MakePhoto(AnimalData _animal, AnimalPhotoType _type, PhotoDelegate _callback, PhotoDelegate _callbackPostCardTest = null)
    {
        // In postcard test mode, one extra request is queued for each postcard set, all reporting
        // to the test callback, ahead of the request that was asked for.
        AnimalPhotoSetup setupInfo = null;
        if (_callbackPostCardTest != null)
        {
            setupInfo = instance.GetSetup(AnimalPhotoType.postcard);
            for (int pos = 0; pos < setupInfo.photoSets.Length; pos++)
            {
                instance.pending.Add(new PendingPhoto(setupInfo, setupInfo.photoSets[pos], _animal, _callbackPostCardTest));
            }
        }

        // The requested photo gets a single set, picked at random.
        setupInfo = instance.GetSetup(_type);

        if (setupInfo == null)
        {
            Debug.LogError("AnimalPhotographer.MakePhoto - no setup infos found for " + _type.ToString());
            // The missing setup is reported immediately through the callback; the studio is
            // activated for the postcards queued above, if any (with none it switches off again).
            _callback(_animal, null);
            instance.gameObject.SetActive(true);
            return;
        }

        // Random.Range with integers excludes the upper bound, so for a setup with 3 sets the
        // index is 0, 1 or 2.
        PhotoSet set = setupInfo.photoSets[Random.Range(0, setupInfo.photoSets.Length)];

        instance.pending.Add(new PendingPhoto(setupInfo, set, _animal, _callback));
        instance.gameObject.SetActive(true);

    }

    //---------------------------------------------------------------------------------//
    //	LateUpdate
    //---------------------------------------------------------------------------------//
    void LateUpdate()
    {
        // go and photo are both handled here, after Update, so there is one extra frame between
        // camera placement and the render.
        if (state == State.go)
        {
            state = State.photo;
            return;
        }

        if (state != State.photo)
        {
            return;
        }

        // RENDER
        RenderTexture rt = new RenderTexture(pending[0].setupInfo.photoWidth, pending[0].setupInfo.photoHeight, 24);
        photoCam.targetTexture = rt;
        photoCam.aspect = pending[0].setupInfo.aspect;
        photoCam.backgroundColor = pending[0].set.backgroundColor;

        // RGB24 has no alpha channel, so the set's background colour fills the whole photo.
        Texture2D screenShot = new Texture2D(pending[0].setupInfo.photoWidth, pending[0].setupInfo.photoHeight, TextureFormat.RGB24, false);

        photoCam.Render();

        // ReadPixels copies from the active render texture, so rt must be made active before the
        // read; Apply then uploads the pixels into screenShot.
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, pending[0].setupInfo.photoWidth, pending[0].setupInfo.photoHeight), 0, 0);
        screenShot.Apply();

        // Detaches and frees the temporary target so that later renders of the camera and later
        // ReadPixels calls do not use it.
        photoCam.targetTexture = null;
        RenderTexture.active = null;
        rt.Release();
        Destroy(rt);

        if (pending[0].callback != null)
        {
            pending[0].callback(pending[0].animal, screenShot);
        }

        // Removal happens in the next Update, which hides the set and moves on to the next
        // request.
        state = State.remove;
    }

    //---------------------------------------------------------------------------------//
    //	GetSetup
    //---------------------------------------------------------------------------------//
    protected AnimalPhotoSetup GetSetup(AnimalPhotoType _type)
    {
        // Linear search that returns the first setup of the type, or null when none is configured.
        for (int i = 0; i < setupInfos.Length; i++)
        {
            if (setupInfos[i].type == _type)
            {
                return setupInfos[i];
            }
        }

        return null;
    }

    //---------------------------------------------------------------------------------//
    //	DeleteIcon
    //---------------------------------------------------------------------------------//
    public static void DeleteIcon(int _id, AnimalPhotoType _type)
    {
        // Deleting a file that is not there does nothing.
        string path = GetSavePath(_id, _type);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    //---------------------------------------------------------------------------------//
    //	SaveIcon
    //---------------------------------------------------------------------------------//
    public static void SaveIcon(Texture2D _texture, int _id, AnimalPhotoType _type)
    {
        // Removes any earlier photo first; write failures are only logged, so the caller learns
        // nothing of them.
        DeleteIcon(_id, _type);

        byte[] bytes = _texture.EncodeToPNG();
        try
        {
            System.IO.File.WriteAllBytes(GetSavePath(_id, _type), bytes);
        }
        catch (System.Exception ex)
        {
            Debug.LogError("AnimalFactory.SaveIcon(): exception: " + ex);
        }
    }

    //---------------------------------------------------------------------------------//
    //	GetSavePath
    //---------------------------------------------------------------------------------//
    static public string GetSavePath(int _id, AnimalPhotoType _type)
    {
        // In editor mode photos go to a photo folder next to the project's Assets folder;
        // otherwise they go under the persistent data path. The folder is created on demand, so
        // every call may touch the disk.
        string dirPath;
        if (Game.editorMode)
        {
            dirPath = Application.dataPath + "/../photo/";
        }
        else
        {
            dirPath = Application.persistentDataPath + "/photo/";
        }

        if (!Directory.Exists(dirPath))
        {
            Directory.CreateDirectory(dirPath);
        }

        // The id is zero-padded to five digits, so id 42 gives portrait_00042.png; longer ids such
        // as 123456 are kept in full. Every type other than portrait is saved under the postcard_
        // name.
        if (_type == AnimalPhotoType.portrait)
        {
            return dirPath + "portrait_" + _id.ToString("00000") + ".png";
        }

        return dirPath + "postcard_" + _id.ToString("00000") + ".png";
    }

    //---------------------------------------------------------------------------------//
    //	PhotoExists
    //---------------------------------------------------------------------------------//
    static public bool PhotoExists(int _id, AnimalPhotoType _type)
    {
        // Checks only that the file exists, not that it holds a readable image.
        string path = GetSavePath(_id, _type);
        return File.Exists(path);
    }

    //---------------------------------------------------------------------------------//
    //	LoadPhoto
    //---------------------------------------------------------------------------------//
    static public Sprite LoadPhoto(int _id, AnimalPhotoType _type)
    {
        // Returns null when the file is missing, cannot be read, is empty or cannot be decoded,
        // and logs an error in the last three cases.
        string path = GetSavePath(_id, _type);
        if (File.Exists(path))
        {
            byte[] bytes;
            try
            {
                bytes = System.IO.File.ReadAllBytes(path);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("PhotoStudio.LoadIcon(): " + _id.ToString() + " type" + _type.ToString() + " exception: " + ex);
                return null;
            }
            if (bytes == null || bytes.Length == 0)
            {
                Debug.LogError("PhotoStudio.LoadIcon(): " + _id.ToString() + " type" + _type.ToString() + " empty data!");
                return null;
            }

            // The 2x2 size is only a starting value; LoadImage resizes the texture to the image it
            // decodes.
            Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            if (!texture.LoadImage(bytes))
            {
                Debug.LogError("PhotoStudio.LoadIcon(): " + _id.ToString() + " type" + _type.ToString() + " could not create texture!");
                // The unused texture is destroyed at once so that a failed load leaves no texture
                // behind.
                Destroy(texture);
                return null;
            }
            // Full-image sprite with its pivot at the centre and 100 pixels per world unit.
            return Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
        }

        return null;
    }
    #endregion
}

/// <summary>
/// One entry of Room's camera target list; family all makes the target fit any animal family.
/// </summary>
[System.Serializable]
public class CompatibleCamTarget
{
    public CameraTarget target;
    public AnimalClass family = AnimalClass.all;
}
