/*
 * A model-backed entity that holds per-instance textures, a cloned effect, a colour and render
 * state, and draws its model for a camera. Every mesh built with a ContentManager or by CopyMesh
 * registers itself in the static Meshes list and in its own render group, which is listed in
 * RenderGroups. Adding another mesh to a group takes that mesh's own group out of RenderGroups.
 * Effects are kept in a shared registry by name, and each mesh uses a clone. The three draw
 * routines briefly assign an effect to every mesh part and then restore the parts' saved effects
 * after mesh.Draw, so the shared Model is left as it was found.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Engine
{
    public class Mesh : Entity
    {
        #region Properties
        /// <summary>
        /// Setting the texture also pushes it at once into the current effect's "Texture" parameter
        /// through ApplyTexture.
        /// </summary>
        public Texture2D Texture
        {
            get { return texture; }
            set
            {
                texture = value;
                ApplyTexture();
            }
        }
        public Texture2D Texture2
        {
            get { return texture2; }
            set { texture2 = value; }
        }
        public Texture2D Texture3
        {
            get { return texture3; }
            set { texture3 = value; }
        }
        public Texture2D Texture4
        {
            get { return texture4; }
            set { texture4 = value; }
        }
        public Texture2D Texture5
        {
            get { return texture5; }
            set { texture5 = value; }
        }
        public Texture2D NormalMap
        {
            get { return normalMap; }
            set { normalMap = value; }
        }
        public Texture2D NormalMap2
        {
            get { return normalMap2; }
            set { normalMap2 = value; }
        }

        public Texture2D BlendTexure
        {
            get { return blendTexture; }
            set { blendTexture = value; }
        }

        public Effect Effect
        {
            get { return effect; }
        }

        /// <summary>
        /// Setting either true or false switches the custom rasterizer state to CullNone.
        /// Draw(Camera) applies that state only while isTransparent is true.
        /// </summary>
        public bool IsTransparent
        {
            get { return isTransparent; }
            set
            {
                isTransparent = value;
                customRasterizerState = RasterizerState.CullNone;
            }
        }
        public RasterizerState CustomRasterizerState
        {
            get { return customRasterizerState; }
            set { customRasterizerState = value; }
        }

        public float Shininess
        {
            get { return shininess; }
            set { shininess = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public bool FlipUV
        {
            get { return flipUV; }
            set { flipUV = value; }
        }	
	
	#endregion

        /// <summary>
        /// Meshes holds every mesh registered by the content constructor or CopyMesh.
        /// CollisionMeshes is filled by LoadCollisionModel. RenderGroups holds the draw groups.
        /// </summary>
        public static List<Mesh> Meshes = new List<Mesh>();
        public static List<Mesh> CollisionMeshes = new List<Mesh>();
        public static List<List<Mesh>> RenderGroups = new List<List<Mesh>>();
        
        /// <summary>
        /// These are parallel lists, where index i of effectNames names effects[i]. AddEffect
        /// allows repeated names, and UseEffect picks the last match.
        /// </summary>
        private static List<Effect> effects = new List<Effect>();
        private static List<string> effectNames = new List<string>();
        

        protected string name;
        protected Model model;
        protected Texture2D texture;
        protected Texture2D texture2;
        protected Texture2D texture3;
        protected Texture2D texture4;
        protected Texture2D texture5;
        protected Texture2D normalMap;
        protected Texture2D normalMap2;
        protected Texture2D blendTexture;
        protected bool flipUV;
        protected Effect effect;
        
        protected bool hidden = false;
        protected float alpha = 255f; //transparency;
        protected bool isTransparent = false;
        protected Color color = Color.White;
        protected float shininess = 0f;

        /// <summary>
        /// All three Draw routines return without drawing for any camera in this list.
        /// </summary>
        protected List<Camera> hidingCameras = new List<Camera>();

        private Collision.CollisionMesh collisionMesh;
        private BEPUphysics.Collidables.StaticMesh staticMesh;
        private BEPUphysics.Collidables.DetectorVolume detectorVolume;
        
        /// <summary>
        /// Absolute bone transforms cached by LoadModel and SetModel for Draw(Camera). The other
        /// draw routines compute their own local copy.
        /// </summary>
        private Matrix[] transforms;

        /// <summary>
        /// When false, Draw with effectName "Depth Map" skips this mesh.
        /// </summary>
        private bool calculatedDepth = true;
        /// <summary>
        /// Sort key for SortRenderGroup, in ascending order. AddToRenderGroup assigns it to the
        /// mesh being added.
        /// </summary>
        private int drawOrder = 100;
        private List<Mesh> renderGroup = new List<Mesh>();

        private RasterizerState customRasterizerState = RasterizerState.CullCounterClockwise;

        /// <summary>
        /// Registers the mesh, creates its own render group with itself as the first member, and
        /// sets Light.HasChanged. The parameterless constructor registers nothing.
        /// </summary>
        public Mesh(ContentManager content)
        {
            Meshes.Add(this);
            LoadEffects(content);
            renderGroup.Add(this);
            RenderGroups.Add(renderGroup);
            Light.HasChanged = true;
        }
        public Mesh() { }

        /// <summary>
        /// Appends without sorting and gives the added mesh a drawOrder of 100 times the new group
        /// size. For example, a group holding only this mesh gets 2 × 100 = 200 for the mesh added.
        /// </summary>
        public void AddToRenderGroup(Mesh otherMesh)
        {
            renderGroup.Add(otherMesh);
            otherMesh.RemoveRenderGroup();
            otherMesh.drawOrder = renderGroup.Count * 100;
        }

        public void AddToRenderGroup(Mesh otherMesh, int drawOrder)
        {
            renderGroup.Add(otherMesh);
            otherMesh.drawOrder = drawOrder;
            // The mesh's own group is dropped from RenderGroups before sorting, so it is no longer
            // listed on its own.
            otherMesh.RemoveRenderGroup();
            SortRenderGroup();
        }

        /// <summary>
        /// Puts the other mesh's own group back into RenderGroups. Any exception thrown here is
        /// swallowed.
        /// </summary>
        public void RemoveFromRenderGroup(Mesh otherMesh)
        {
            try
            {
                renderGroup.Remove(otherMesh);
                otherMesh.AddRenderGroup();
            }
            catch { }
        }

        public void AddRenderGroup()
        {
            // The Contains check keeps a group from being listed twice.
            if (!RenderGroups.Contains(renderGroup))
                RenderGroups.Add(renderGroup);
        }

        public void RemoveRenderGroup()
        {
            RenderGroups.Remove(renderGroup);
        }

        /// <summary>
        /// Selection sort by ascending drawOrder into a fresh list. For example, orders 300, 100,
        /// 200 come out as 100, 200, 300. The first loop picks the overall minimum, and each later
        /// pass picks the smallest order not yet placed.
        /// </summary>
        private void SortRenderGroup()
        {
            List<Mesh> sortList = new List<Mesh>();
            for (int iA = 0; iA < renderGroup.Count; iA++)
            {
                sortList.Add(renderGroup[iA]);
            }
            renderGroup.Clear();

            int tempToAdd = 0;

            int lowest = int.MaxValue;
            int lastLowest = int.MaxValue;

            for (int iA = 0; iA < sortList.Count; iA++)
            {
                if (sortList[iA].drawOrder < lowest)
                {
                    tempToAdd = iA;
                    lowest = sortList[iA].drawOrder;
                }
            }
            renderGroup.Add(sortList[tempToAdd]);

            // Runs count − 1 passes, one for each mesh still left after the first pick.
            for (int iB = 0; iB < sortList.Count - 1; iB++)
            {
                lastLowest = int.MaxValue;
                for (int iA = 0; iA < sortList.Count; iA++)
                {
                    // Using >= rather than > lets meshes with equal drawOrder be placed, while
                    // Contains keeps one mesh from being placed twice.
                    if (sortList[iA].drawOrder < lastLowest && sortList[iA].drawOrder >= lowest && !renderGroup.Contains(sortList[iA]))
                    {
                        tempToAdd = iA;
                        lastLowest = sortList[iA].drawOrder;
                    }
                }
                lowest = lastLowest;
                renderGroup.Add(sortList[tempToAdd]);
            }
        }

        /// <summary>
        /// Does nothing when there is no effect or when the effect has no "Texture" parameter.
        /// </summary>
        public void ApplyTexture()
        {
            if (effect != null)
            {
                if (effect.Parameters["Texture"] != null)
                    effect.Parameters["Texture"].SetValue(texture);
            }
        }

        /// <summary>
        /// Appends the characters after the last backslash to name, for example "Models\\Tree"
        /// gives "Tree". When there is no backslash, LastIndexOf returns −1 and the whole asset
        /// string is used. Repeated calls keep appending to name.
        /// </summary>
        public void LoadModel(ContentManager content, string asset)
        {
            // Name the mesh after the part of the path file name
            int start = asset.LastIndexOf('\\');
            for (int i = start + 1; i < asset.Length; i++)
                name += asset[i];

            model = Engine.Kontent.GetModel(asset);

            transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
        }

        public void SetModel(Model model_)
        {
            model = model_;
            transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
        }

        protected void LoadEffects(ContentManager content)
        {
        }

        /// <summary>
        /// Loads the asset only when the name is not yet registered. In both cases, use switches
        /// this mesh to the named effect.
        /// </summary>
        public void LoadEffect(ContentManager content, string asset, string name, bool use)
        {
            if (!effectNames.Contains(name))
            {
                effects.Add(Engine.Kontent.GetEffect(asset));
                effectNames.Add(name);
                if (use) UseEffect(name);
            }
            else
            {
                if (use) UseEffect(name);
            }
        }

        /// <summary>
        /// Registers without a duplicate check. A repeated name shadows earlier entries, because
        /// UseEffect looks up the last one.
        /// </summary>
        public void AddEffect(Effect effect_, string name, bool use)
        {
            effects.Add(effect_);
            effectNames.Add(name);
            if (use)
            {
                UseEffect(name);
            }
        }

        public void UseEffect(string name)
        {
            // The clone keeps per-mesh parameter values from changing the shared registered
            // effect. An unknown name gives index −1, and the list indexer then throws
            // ArgumentOutOfRangeException.
            effect = effects[effectNames.LastIndexOf(name)].Clone();
            if (Texture != null) ApplyTexture();
        }

        /// <summary>
        /// Ignores a missing effect and unknown technique names.
        /// </summary>
        public void SetEffectTechnique(string technique)
        {
            if (effect != null)
            {
                if (effect.Techniques[technique] != null)
                {
                    effect.CurrentTechnique = effect.Techniques[technique];
                }
            }
        }

        /// <summary>
        /// These overloads do no check: an effect must be set and must declare the named parameter.
        /// </summary>
        public void SetEffectParamater(string paramater, Texture2D texture)
        {
            effect.Parameters[paramater].SetValue(texture);
        }

        public void SetEffectParamater(string paramater, float amount)
        {
            effect.Parameters[paramater].SetValue(amount);
        }

        public void SetEffectParamater(string paramater, Color color)
        {
            // The colour is passed as a Vector4 with components from 0 to 1.
            effect.Parameters[paramater].SetValue(color.ToVector4());
        }


        public static List<Effect> Effects
        {
            get { return effects; }
        }

        public void Hide()
        {
            hidden = true;
        }

        public void Unhide()
        {
            hidden = false;
        }

        public bool IsHidden()
        {
            return hidden;
        }

        /// <summary>
        /// The list works as a set: adding an existing camera or removing an absent one changes
        /// nothing.
        /// </summary>
        public void HideFromCamera(Camera hidingCamera)
        {
            if (!hidingCameras.Contains(hidingCamera))
            {
                hidingCameras.Add(hidingCamera);
            }
        }

        public void ShowInCamera(Camera hidingCamera)
        {
            if (hidingCameras.Contains(hidingCamera))
            {
                hidingCameras.Remove(hidingCamera);
            }
        }

        public bool CalculatedDepth
        {
            set { calculatedDepth = value; }
            get { return calculatedDepth; }
        }

        public void SetAlpha(float alpha_)
        {
            alpha = alpha_;
        }

        public void ApplyTexture(Texture2D texture_)
        {
            texture = texture_;
        }

        public void ApplyNormalTexture(Texture2D texture_)
        {
            normalMap = texture_;
        }

        public void SetColor(Color color_)
        {
            color = color_;
        }
        

        /// <summary>
        /// Without its own effect, the mesh configures the model's effects as BasicEffect, with
        /// default lighting and an optional texture. With its own effect, World is set once per
        /// ModelMesh and the effect is assigned to every part. In both cases the world matrix is
        /// cam.world × bone transform × the entity transform.
        /// </summary>
        public void Draw(Camera cam)
        {
            if (!hidingCameras.Contains(cam))
            {
                if (!hidden)
                {
                    Matrix m = GetFullTransformation();
                    if (effect != null)
                    {
                        effect.Parameters["Projection"].SetValue(cam.project);
                        effect.Parameters["View"].SetValue(cam.view);
                    }
                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        // Only a mesh with its own effect swaps the parts' effects, so only it saves them
                        Effect[] partEffects = effect == null ? Array.Empty<Effect>() : mesh.MeshParts.Select(p => p.Effect).ToArray();
                        if (effect == null)
                        {
                            // The foreach casts every effect to BasicEffect, so a model with any
                            // other effect type throws InvalidCastException here.
                            foreach (BasicEffect eff in mesh.Effects)
                            {
                              
                                eff.EnableDefaultLighting();
                                eff.World = cam.world * transforms[mesh.ParentBone.Index] * m;
                                eff.View = cam.view;
                                eff.Projection = cam.project;

                                if(texture != null) {
                                    eff.Texture = texture;
                                    eff.TextureEnabled = true;
                                }
                            }
                        }
                        else
                        {
                            effect.Parameters["World"].SetValue(cam.world * transforms[mesh.ParentBone.Index] * m);
                            foreach (ModelMeshPart p in mesh.MeshParts)
                            {
                                if (isTransparent)
                                {
                                    // This rasterizer state stays set on the device after drawing;
                                    // it is not put back.
                                    effect.GraphicsDevice.RasterizerState = customRasterizerState;
                                }
                                p.Effect = effect;
                                // Triangle counts are added, and meshes drawn, only while
                                // Engine.numOfMeshesDrawn is below Engine.numOfMeshToRender. This
                                // method does not increment numOfMeshesDrawn.
                                if (Engine.numOfMeshesDrawn < Engine.numOfMeshToRender)
                                {
                                    Engine.NumOfTrianglesLastRender += p.PrimitiveCount;
                                }
                            }
                        }
                        if (Engine.numOfMeshesDrawn < Engine.numOfMeshToRender)
                        {
                            mesh.Draw();
                        }

                        ResetPartEffects(mesh, partEffects);
                    }
                }
            }
        }

        /// <summary>
        /// Draws with a caller-supplied effect in place of the mesh's own. Each parameter is set
        /// only if that effect declares it, so one routine can serve shaders with different inputs.
        /// The object transform is bone × scale × yaw/pitch/roll × translation. World multiplies it
        /// by cam.world, while Light.Draw and ObjectWorld get it without cam.world.
        /// </summary>
        public void Draw(Camera cam, Effect effect, string effectName)
        {
            // The name comparison is exact and case-sensitive.
            if (effectName == "Depth Map" && calculatedDepth == false) return;

            if (!hidingCameras.Contains(cam))
            {
                if (!hidden)
                {
                    // This local array hides the cached field and is rebuilt on every call.
                    Matrix[] transforms = new Matrix[model.Bones.Count];
                    model.CopyAbsoluteBoneTransformsTo(transforms);

                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        Light.Draw(effect, transforms[mesh.ParentBone.Index] * CreateCustomScale(getScale()) *
                            Matrix.CreateFromYawPitchRoll(
                            getYaw(true, true),
                            getPitch(true, true),
                            getRoll(true, true))
                            * Matrix.CreateTranslation(getPosition(true)));

                        Effect[] partEffects = mesh.MeshParts.Select(p => p.Effect).ToArray();
                        foreach (ModelMeshPart p in mesh.MeshParts)
                        {
                                if (effect.Parameters["Projection"] != null)
                                   effect.Parameters["Projection"].SetValue(cam.project);
                                if (effect.Parameters["View"] != null)
                                    effect.Parameters["View"].SetValue(cam.view);
                            if (effect.Parameters["World"] != null)
                                effect.Parameters["World"].SetValue(cam.world * transforms[mesh.ParentBone.Index]
                                    * CreateCustomScale(getScale()) *
                                Matrix.CreateFromYawPitchRoll(
                                getYaw(true, true),
                                getPitch(true, true),
                                getRoll(true, true))
                                * Matrix.CreateTranslation(getPosition(true)));

                            if (effect.Parameters["Texture"] != null)
                              effect.Parameters["Texture"].SetValue(texture);

                            // Both "cameraPosition" and "CameraPosition" are checked, because
                            // effect parameter names are case-sensitive.
                            if (effect.Parameters["cameraPosition"] != null)
                            {
                                //Change the last paramater to true to follow the camera as a target
                                effect.Parameters["cameraPosition"].SetValue(cam.getPosition(true));
                            }

                            if (effect.Parameters["normalMap"] != null)
                            {
                                // ObjectWorld is set only for effects that also declare normalMap.
                                if (effect.Parameters["ObjectWorld"] != null)
                                    effect.Parameters["ObjectWorld"].SetValue(transforms[mesh.ParentBone.Index] * CreateCustomScale(getScale()) *
                                Matrix.CreateFromYawPitchRoll(
                                getYaw(true, true),
                                getPitch(true, true),
                                getRoll(true, true))
                                * Matrix.CreateTranslation(getPosition(true)));
                                effect.Parameters["normalMap"].SetValue(normalMap);
                            }

                            if (effect.Parameters["CameraPosition"] != null)
                                effect.Parameters["CameraPosition"].SetValue(cam.getPosition(true));

                            if (effect.Parameters["ScaleAmount"] != null)
                                effect.Parameters["ScaleAmount"].SetValue(Engine.SHADOW_DEPTH);


                            if (effect.Parameters["ShadowMap"] != null)
                                effect.Parameters["ShadowMap"].SetValue(Engine.ShadowMap);


                            if (effect.Parameters["DepthMap"] != null)
                                effect.Parameters["DepthMap"].SetValue(Engine.DepthMap);

                            // Passes target position minus camera position, a vector that is not
                            // normalized.
                            if (effect.Parameters["CameraDirection"] != null)
                                effect.Parameters["CameraDirection"].SetValue(cam.GetTarget().getPosition(true) - cam.getPosition(true));

                            

                            p.Effect = effect;
                        }
                        mesh.Draw();


                        ResetPartEffects(mesh, partEffects);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the mesh's own effect with no null check, so UseEffect or AddEffect with use must
        /// have run first. Culling is forced to CullCounterClockwise for every part. Light.Draw
        /// receives only the bone transform, not the entity's scale, rotation or position.
        /// </summary>
        public void Draw2(
            Camera cam)
        {
            if (!hidingCameras.Contains(cam))
            {
                if (!hidden)
                {
                    Matrix[] transforms = new Matrix[model.Bones.Count];
                    model.CopyAbsoluteBoneTransformsTo(transforms);

                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        Effect[] partEffects = mesh.MeshParts.Select(p => p.Effect).ToArray();
                        foreach (ModelMeshPart p in mesh.MeshParts)
                        {
                            effect.Parameters["Projection"].SetValue(cam.project);
                            effect.Parameters["View"].SetValue(cam.view);

                            effect.Parameters["World"].SetValue(cam.world * transforms[mesh.ParentBone.Index]
                                * CreateCustomScale(getScale()) *
                            Matrix.CreateFromYawPitchRoll(
                            getYaw(true, true),
                            getPitch(true, true),
                            getRoll(true, true))
                            * Matrix.CreateTranslation(getPosition(true)));

                            effect.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;

                            if (effect.Parameters["Texture"] != null)
                            effect.Parameters["Texture"].SetValue(texture);

                            if (effect.Parameters["cameraPosition"] != null)
                            {
                                //Change the last paramater to true to follow the camera as a target
                                effect.Parameters["cameraPosition"].SetValue(cam.getPosition(true));
                            }

                            Light.Draw(effect, transforms[mesh.ParentBone.Index]);

                             p.Effect = effect;
                        }
                        mesh.Draw();

                        ResetPartEffects(mesh, partEffects);
                    }
                }
            }
        }

        /// <summary>
        /// Puts back the effects saved from each part, which other meshes of the model draw with.
        /// </summary>
        private static void ResetPartEffects(ModelMesh mesh, Effect[] partEffects)
        {
            // Indexes follow the order in which the parts' effects were saved. When Draw(Camera)
            // has no own effect, the empty array makes this a no-op.
            for (int i = 0; i < partEffects.Length; i++)
            {
                mesh.MeshParts[i].Effect = partEffects[i];
            }
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so the model, textures, name and collision and
        /// physics objects stay shared with the source. The copy gets its own camera list, its own
        /// cloned effect with the texture re-applied, and its own render group. It keeps the
        /// source's drawOrder and is not added to CollisionMeshes.
        /// </summary>
        public static Mesh CopyMesh(Mesh mesh)
        {
            Mesh copy = (Mesh) mesh.MemberwiseClone();
            copy.hidingCameras = new List<Camera>(mesh.hidingCameras);
            if (mesh.effect != null) copy.effect = mesh.effect.Clone();
            copy.ApplyTexture();
            Meshes.Add(copy);
            copy.renderGroup = new List<Mesh> { copy };
            RenderGroups.Add(copy.renderGroup);
            return copy;
        }

        public static void DeleteMesh(Mesh mesh)
        {
            mesh.Delete();
            // Assigning null clears only this method's parameter; callers' references are
            // unchanged.
            mesh = null;
        }

        /// <summary>
        /// Stores the collision type from the argument and builds a CollisionMesh from the model.
        /// Registers this mesh in CollisionMeshes and adds the collision mesh to the shared
        /// Entity.CollScene.
        /// </summary>
        public void LoadCollisionModel(ContentManager content, string asset, int collisionType_)
        {
           Model collisionModel = Engine.Kontent.GetModel(asset);

            collisionType = collisionType_;

            collisionMesh = new Collision.CollisionMesh(collisionModel, 0);
            
            CollisionMeshes.Add(this); 
            
            Entity.CollScene.AddMesh(collisionMesh);

        }

        public void LoadPhysicsModel(ContentManager content, string asset, BEPUphysics.Space space)
        {
            Vector3[] vertices;
            int[] indices;

            Model collisionModel = Engine.Kontent.GetModel(asset);

            // BEPUphysics extracts the model's triangle vertices and indices, which then build a
            // static mesh that is added to the space.
            BEPUphysics.DataStructures.TriangleMesh.GetVerticesAndIndicesFromModel(collisionModel, out vertices, out indices);
            this.staticMesh = new BEPUphysics.Collidables.StaticMesh(vertices, indices);  
            space.Add(staticMesh);
        }

        public void LoadPhysicsModel(Model model, BEPUphysics.Space space)
        {
            LoadPhysicsModel(model, space, true);
        }

        /// <summary>
        /// Builds a DetectorVolume and a StaticMesh from the same triangle data. Only the static
        /// mesh is added to the space, and only when addToSpace is true.
        /// </summary>
        public void LoadPhysicsModel(Model model, BEPUphysics.Space space, bool addToSpace)
        {
            Vector3[] vertices;
            int[] indices;

            BEPUphysics.DataStructures.TriangleMesh.GetVerticesAndIndicesFromModel(model, out vertices, out indices);
            BEPUphysics.DataStructures.StaticMeshData data = new BEPUphysics.DataStructures.StaticMeshData(vertices, indices);
            this.detectorVolume = new BEPUphysics.Collidables.DetectorVolume(new BEPUphysics.DataStructures.TriangleMesh(data));
            this.staticMesh = new BEPUphysics.Collidables.StaticMesh(vertices, indices);

            if (addToSpace)
                space.Add(this.staticMesh);
        }

        public BEPUphysics.Collidables.StaticMesh StaticMesh
        {
            get { return staticMesh; }
        }

        public BEPUphysics.Collidables.DetectorVolume DetectorVolume
        {
            get { return detectorVolume; }
        }

        public Collision.CollisionMesh GetCollisionMesh()
        {
            return collisionMesh;
        }

        #region Deleting
        /// <summary>
        /// Clearing the group also drops any meshes added through AddToRenderGroup. Their own
        /// groups left RenderGroups at that time and are not put back here.
        /// </summary>
        public void Delete()
        {
            Meshes.Remove(this);
            RenderGroups.Remove(renderGroup);
            renderGroup.Clear();
        }
        #endregion
    }
}
