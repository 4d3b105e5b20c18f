/*
 * Keeps every light in a static list and writes the first eight of them, plus one shared ambient
 * colour, into a shader's parameters by name. The constructor and every setter raise a static
 * changed flag. Either Draw method clears that flag after pushing values, and HasChanged exposes
 * it between those points.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace Engine
{
    public class Light : Entity
    {
        private Color diffuseColor;
        private Color specularColor;
        private float intensity = 1;
        private float power = 1;

        LightType type;
        public static bool HasChanged
        {
            set { hasChanged = value; }
            get { return hasChanged; }
        }

        static Color ambientColor = Color.DarkSlateGray;
        private static bool hasChanged = true;
        /// <summary>
        /// The constructor adds each light here and Delete removes it. List order decides which
        /// light fills slots 1 to 8.
        /// </summary>
        static List<Light> Lights = new List<Light>();

        public Light(float X, float Y, float Z)
        {
            Position(X, Y, Z);

            Lights.Add(this);
            hasChanged = true;
        }

        public void Delete()
        {
            Lights.Remove(this);
            hasChanged = true;
        }

        public void SetDiffuseColor(Color color_)
        {
            this.diffuseColor = color_;
            hasChanged = true;
        }

        public Color GetDiffuseColor()
        {
            return diffuseColor;
        }

        public void SetSpecularColor(Color color_)
        {
            this.specularColor = color_;
            hasChanged = true;
        }

        public Color GetSpecularColor()
        {
            return specularColor;
        }

        public static void SetAmbientColor(Color color_)
        {
            ambientColor = color_;
            hasChanged = true;
        }

        public static Color GetAmbientColor()
        {
            return ambientColor;
        }

        public void SetIntensity(float intensity_)
        {
            this.intensity = intensity_;
            hasChanged = true;
        }

        public float GetIntensity()
        {
            return intensity;
        }

        public void SetPower(float power_)
        {
            this.power = power_;
            hasChanged = true;
        }

        public float GetPower()
        {
            return power;
        }

        /// <summary>
        /// Builds parameter names from light1 to light8 plus a suffix and sets each one only if the
        /// effect declares it, so shaders with fewer lights or fields still work.
        /// </summary>
        static public void Draw(Effect effect, Matrix world)
        {
            for (int i = 0; i < Lights.Count && i < 8; i++)
            {
                if (effect.Parameters["light" + (i + 1).ToString() + "DiffuseColor"] != null)
                    effect.Parameters["light" + (i + 1).ToString() + "DiffuseColor"].SetValue(Lights[i].GetDiffuseColor().ToVector4());

                if (effect.Parameters["light" + (i + 1).ToString() + "SpecularIntensity"] != null)
                    effect.Parameters["light" + (i + 1).ToString() + "SpecularIntensity"].SetValue(Lights[i].GetIntensity());

                if (effect.Parameters["light" + (i + 1).ToString() + "Direction"] != null)
                {
                    // Sends the normalised position as the direction: a unit vector from the
                    // origin toward the light.
                    Vector3 lightDir = Lights[i].getPosition(true);
                    lightDir.Normalize();
                    effect.Parameters["light" + (i + 1).ToString() + "Direction"].SetValue(lightDir);
                }

                // Each light's matrix looks from the light toward (0, 5, 0) with a 90 degree, 4:3
                // projection from 0.5 to 100.
                if (effect.Parameters["light" + (i + 1).ToString() + "WorldViewProjection"] != null)
                {
                    Matrix lightViewMatrix = Matrix.CreateLookAt(Lights[i].getPosition(true), new Vector3(0, 5, 0), Vector3.Up);
                    Matrix projectionmatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(90), 4f / 3f, 0.5f, 100f);

                    effect.Parameters["light" + (i + 1).ToString() + "WorldViewProjection"].SetValue(world * lightViewMatrix * projectionmatrix);
                }

            }
            // Ambient colour is set even when the list holds no lights.
            if (effect.Parameters["ambientColor"] != null)
                effect.Parameters["ambientColor"].SetValue(GetAmbientColor().ToVector4());
            
            hasChanged = false;
        }

        /// <summary>
        /// Works like Draw but sends each light's raw position instead of a direction, with no
        /// specular intensity and no light matrix.
        /// </summary>
        static public void DrawBasic(Effect effect)
        {
            for (int i = 0; i < Lights.Count && i < 8; i++)
            {
                if (effect.Parameters["light" + (i + 1).ToString() + "DiffuseColor"] != null)
                    effect.Parameters["light" + (i + 1).ToString() + "DiffuseColor"].SetValue(Lights[i].GetDiffuseColor().ToVector4());

                if (effect.Parameters["light" + (i + 1).ToString() + "Position"] != null)
                {
                    Vector3 lightPosition = Lights[i].getPosition(true);
                    effect.Parameters["light" + (i + 1).ToString() + "Position"].SetValue(lightPosition);
                }
            }
            if (effect.Parameters["ambientColor"] != null)
                effect.Parameters["ambientColor"].SetValue(GetAmbientColor().ToVector4());

            hasChanged = false;
        }

    }
}
