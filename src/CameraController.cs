/*
 * Places the main camera so the whole ice surface fits the view. It is a singleton that survives
 * scene loads. Init runs its steps in a fixed order. It picks a pitch from the aspect ratio, puts
 * the camera above the surface's bottom edge, and slides it back so the bottom of the view meets
 * that edge. It then finds how far the camera must be from the surface for the view to be as wide
 * as the surface plus margin, and moves the camera that much further along its line from the
 * bottom centre. Several steps leave values in fields that later steps read, so the order matters.
 */
using System;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Pitch kept when no CameraAngles entry matches the screen's aspect.
    /// </summary>
    public float DefaultEulerAngleX;

    /// <summary>
    /// Scanned in order and the first entry whose CameraAspect is below the camera's aspect wins.
    /// With entries 1.7 then 1.5 and aspect 1.6, the 1.5 entry is chosen.
    /// </summary>
    public CameraAngle[] CameraAngles;

    public float SidesMargin = 1f;

    public float BottomMargin = 1f;

    private float mEulerAngleX;

    private Camera mCamera;

    private Vector3 LeftDownSurfacePosition;

    private Vector3 RightDownSurfacePosition;

    private float mSurfaceHeight;

    private float DistantionFromCameraToCameraBottomView;

    private float KoefOfCameraSize;

    private Vector3 VectorForRemovingCamera;

    private float LengthForRemovingCamera;

    private float WidthOfView;

    private float WidthOfSurface;

    private static CameraController instance;

    public static CameraController Instance
    {
        get
        {
            // Looks the instance up on first use in case it is read before Awake has run.
            if (CameraController.instance == null)
            {
                CameraController.instance = (UnityEngine.Object.FindObjectOfType(typeof(CameraController)) as CameraController);
            }
            return CameraController.instance;
        }
    }

    public void Init()
    {
        this.FindCamera();
        this.FindSurfaceHeight();
        this.FindSurfaceCorners();
        // Needs the camera already placed at the bottom edge by FindSurfaceCorners; it moves back
        // along z by the ground distance of the bottom view ray.
        this.RemoveCameraTo(new Vector3(this.mCamera.transform.position.x, this.mCamera.transform.position.y, this.mCamera.transform.position.z - this.DistantionFromCameraBottomViewToSurfaseBottom()));
        this.FindCoef();
        this.FindWidthOfSurface();
        this.FindVectorForRemovingCamera();
        this.FindLengthForRemovingCamera();
        this.GoToFinalPosition();
    }

    private void Awake()
    {
        // The first instance is kept across scene loads; any later one destroys its own object.
        if (CameraController.instance == null || CameraController.instance == this)
        {
            CameraController.instance = this;
            UnityEngine.Object.DontDestroyOnLoad(this);
        }
        else if (this != CameraController.instance)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void GoToFinalPosition()
    {
        // Moves along the line from the surface's bottom centre through the camera; a negative
        // length moves the camera toward the surface.
        this.mCamera.transform.position += this.VectorForRemovingCamera.normalized * this.LengthForRemovingCamera;
    }

    private void FindCamera()
    {
        this.mCamera = Camera.main;
        this.mEulerAngleX = this.DefaultEulerAngleX;
        this.ChooseEngle();
        this.mCamera.transform.eulerAngles = new Vector3(this.mEulerAngleX, 0f, 0f);
    }

    private void ChooseEngle()
    {
        for (int i = 0; i < this.CameraAngles.Length; i++)
        {
            if (this.CameraAngles[i].CameraAspect - this.mCamera.aspect < 0f)
            {
                this.mEulerAngleX = this.CameraAngles[i].AngleX;
                break;
            }
        }
    }

    private void FindSurfaceHeight()
    {
        // The surface top is the centre of node [1,1] plus half a node's height, so the grid needs
        // at least two nodes each way.
        this.mSurfaceHeight = SurfaceGenerator.Instance.NodesMapFront[1, 1].transform.position.y + SurfaceGenerator.Instance.NodeSizeY / 2f;
    }

    private void FindSurfaceCorners()
    {
        // The grid is centred on the origin; 8 nodes of size 1 give a half width of 4.
        float halfWidth = SurfaceGenerator.Instance.GetNodeCountX * SurfaceGenerator.Instance.NodeSize / 2f;
        float bottomZ = -(SurfaceGenerator.Instance.GetNodeCountZ * SurfaceGenerator.Instance.NodeSize / 2f);
        this.RightDownSurfacePosition = new Vector3(halfWidth, this.mSurfaceHeight, bottomZ);
        this.LeftDownSurfacePosition = new Vector3(-halfWidth, this.mSurfaceHeight, bottomZ);
        // Puts the camera at height 10, BottomMargin in front of the surface's bottom edge.
        this.RemoveCameraTo(new Vector3(0f, 10f, bottomZ - this.BottomMargin));
    }

    private void RemoveCameraTo(Vector3 newPosition)
    {
        this.mCamera.transform.position = newPosition;
    }

    private float DistantionFromCameraBottomViewToSurfaseBottom()
    {
        // Angle of the view axis from straight down; the bottom ray of the view is half the field
        // of view nearer to vertical. With pitch 60 and FOV 40 the axis is 30 degrees from
        // vertical and the bottom ray is 10 degrees.
        float axisAngleFromVertical = 90f - this.mCamera.transform.eulerAngles.x;
        float halfFieldOfView = this.mCamera.fieldOfView / 2f;
        float bottomRayAngle = axisAngleFromVertical - halfFieldOfView;
        // The camera has x 0 here, so this is its height above the surface.
        float cameraHeight = Vector3.Distance(this.mCamera.transform.position, new Vector3(0f, this.mSurfaceHeight, this.mCamera.transform.position.z));
        // Horizontal distance to where the bottom ray hits the surface; a height of 9 at 10
        // degrees gives about 1.59.
        float groundDistance = cameraHeight * Mathf.Tan(bottomRayAngle * Mathf.Deg2Rad);
        this.DistantionFromCameraToCameraBottomView = Mathf.Sqrt(groundDistance * 2f + cameraHeight * 2f);
        this.FindWidthOfView(this.DistantionFromCameraToCameraBottomView);
        // Returns the ground distance, and also fills the two fields that FindCoef reads later.
        return groundDistance;
    }

    private void FindWidthOfView(float DistantionFromCameraToBottomScreen)
    {
        float horizontalFieldOfView = this.mCamera.fieldOfView * this.mCamera.aspect;
        // Horizontal angle taken as the vertical FOV times the aspect; the view width is twice the
        // distance times the tangent of half that angle.
        this.WidthOfView = 2f * (DistantionFromCameraToBottomScreen * Mathf.Tan(horizontalFieldOfView / 2f * Mathf.Deg2Rad));
    }

    private void FindCoef()
    {
        // Distance per unit of view width, so a wanted width times this gives the distance needed
        // to see it.
        this.KoefOfCameraSize = this.DistantionFromCameraToCameraBottomView / this.WidthOfView;
    }

    private void FindWidthOfSurface()
    {
        this.WidthOfSurface = Vector3.Distance(this.RightDownSurfacePosition, this.LeftDownSurfacePosition);
    }

    private void FindVectorForRemovingCamera()
    {
        // Points from the bottom centre of the surface to the camera.
        this.VectorForRemovingCamera = this.mCamera.transform.position - new Vector3(0f, this.mSurfaceHeight, this.RightDownSurfacePosition.z);
    }

    private void FindLengthForRemovingCamera()
    {
        // Distance needed for the surface width plus margin, minus the distance the camera already
        // has.
        this.LengthForRemovingCamera = (this.WidthOfSurface + this.SidesMargin) * this.KoefOfCameraSize - this.DistantionFromCameraToCameraBottomView;
    }
}
