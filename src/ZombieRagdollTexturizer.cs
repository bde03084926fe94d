using UnityEngine;

/// <summary>
/// Zombie RagDoll - Apply color skins to a ragdoll
/// </summary>
public class ZombieRagdollTexturizer : MonoBehaviour
{
    //Mesh reffrences
    public SkinnedMeshRenderer headMesh;
    public SkinnedMeshRenderer bodyMesh;
    public SkinnedMeshRenderer hand01Mesh;
    public SkinnedMeshRenderer hand02Mesh;
    public SkinnedMeshRenderer leg01Mesh;
    public SkinnedMeshRenderer leg02Mesh;

    //Possible textures for the skin groups
    public TextureGroup[] possibleTextures;

    /// <summary>
    /// Called by name over Photon, so renaming it breaks callers using the old name.
    /// </summary>
    [PunRPC]
    public void applyNewTexture(int tex)
    {
        TextureGroup t = possibleTextures[tex];
        headMesh.material.mainTexture = t.head;
        bodyMesh.material.mainTexture = t.body;
        hand01Mesh.material.mainTexture = t.hands;
        hand02Mesh.material.mainTexture = t.hands;
        leg01Mesh.material.mainTexture = t.legs;
        leg02Mesh.material.mainTexture = t.legs;
    }
}
