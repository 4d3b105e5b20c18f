/*
 * Keeps a list of 2D entities that share one parent transform, lays them out in rows or columns,
 * computes their joint bounding rectangle and draws them in list order. Every position, rotation,
 * size, move, turn or scale change made through a Group reference first goes to the base entity.
 * It then copies the ValuesHaveChanged flag down to every child, and through nested groups to
 * their children too. Members join with AddEntity, which links each one back to the group through
 * its Group property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Engine
{
    public class Group : VisibleEntity2D
    {
        public List<Entity2D> Entity2Ds = new List<Entity2D>();
        /// <summary>
        /// Shared by all groups and sprite-sheet images for debug markers at an origin and four
        /// corners; the array starts with four null slots, so it must be filled before any origin
        /// or corner drawing.
        /// </summary>
        public static Image[] helperImage = new Image[4];
        private bool showOrigin = false;
        private bool showCorners = false;
        public bool ShowOrigin
        {
            get { return showOrigin; }
            set { showOrigin = value; }
        }
        public bool ShowCorners
        {
            get { return showCorners; }
            set { showCorners = value; }
        }

        public Vector2 LocalPosition
        {
            get
            {
                return base.LocalPosition;
            }
            set
            {
                base.LocalPosition = value;
                UpdateChildValues();
            }
        }
        public Vector2 ScreenPosition
        {
            get
            {
                // The getter reports the top-left corner: with a base position of (100, 50) and an
                // Origin of (16, 16) it returns (84, 34). The setter stores the value unchanged.
                return base.ScreenPosition - Origin;
            }
            set
            {
                base.ScreenPosition = value;
                UpdateChildValues();
            }
        }
        public float LocalRotation
        {
            get
            {
                return base.LocalRotation;
            }
            set
            {
                base.LocalRotation = value;
                UpdateChildValues();
            }
        }
        public float ScreenRotation
        {
            get
            {
                return base.ScreenRotation;
            }
            set
            {
                base.ScreenRotation = value;
                UpdateChildValues();
            }
        }
        public Vector2 LocalSize
        {
            get
            {
                return base.LocalSize;
            }
            set
            {
                base.LocalSize = value;
                UpdateChildValues();
            }
        }

        public void Move(Vector2 moveVector)
        {
            base.Move(moveVector);
            UpdateChildValues();
        }
        public void Move(float x, float y)
        {
            base.Move(x, y);
            UpdateChildValues();
        }
        public void Turn(float turnDegrees)
        {
            base.Turn(turnDegrees);
            UpdateChildValues();
        }
        public void Scale(Vector2 scaleVector)
        {
            base.Scale(scaleVector);
            UpdateChildValues();
        }
        public new void Scale(float x, float y)
        {
            base.Scale(x, y);
            UpdateChildValues();
        }
        public new void Scale(float amount)
        {
            base.Scale(amount);
            UpdateChildValues();
        }
        public bool ValuesHaveChanged
        {
            get
            {
                return base.ValuesHaveChanged;
            }
            set
            {
                base.ValuesHaveChanged = value;
                UpdateChildValues();
            }
        }

        /// <summary>
        /// The cast to Group matters because these members are declared without override, so the
        /// member used depends on the reference type; through a Group reference, the flag
        /// assignment runs that child's own UpdateChildValues and reaches its children.
        /// </summary>
        private void UpdateChildValues()
        {
            foreach (Entity2D child in Entity2Ds)
            {
                if (child is Group)
                    (child as Group).ValuesHaveChanged = ValuesHaveChanged;
                else
                    child.ValuesHaveChanged = ValuesHaveChanged;
            }
        }
        public Group()
            :
            base()
        {
        }

        public void AddEntity(Entity2D entity2D)
        {
            // Duplicates are ignored, so an entity is linked only once; the first entity added
            // moves the group to that entity's screen position.
            if (!Entity2Ds.Contains(entity2D))
            {
                Entity2Ds.Add(entity2D);
                if (Entity2Ds.Count == 1)
                {
                    LocalPosition = entity2D.ScreenPosition;
                }
                entity2D.Group = this;
            }
        }
        public void RemoveEntity(Entity2D entity2D)
        {
            // Only removes the entity from the list; the entity's Group property still refers to
            // this group.
            Entity2Ds.Remove(entity2D);
        }
        public void Clear()
        {
            // Each child's back-link is cleared before the list is emptied, so none still points
            // here afterwards.
            foreach (Entity2D child in Entity2Ds)
            {
                child.Group = null;
            }
            Entity2Ds.Clear();
        }
        protected override void RecalculateVisibleRectangle()
        {
            // Minimum edges start at the screen resolution and maximum edges at zero, so with no
            // visible children the result has negative width and height. With Origin zero and
            // visible children (10, 20, 30×40) and (50, 5, 20×20), the edges are left 10, top 5,
            // right 70 and bottom 60, giving (10, 5, 60×55).
            int minLeft = (int)Entity2D.CurrentScreenRes.X;
            int minTop = (int)Entity2D.CurrentScreenRes.Y;
            int maxRight = 0;
            int maxBottom = 0;
            foreach (Entity2D child in Entity2Ds)
            {
                if (!child.Hidden)
                {
                    minLeft = Math.Min(minLeft, child.Rectangle.Left - (int)Origin.X);
                    minTop = Math.Min(minTop, child.Rectangle.Top - (int)Origin.Y);
                    maxRight = Math.Max(maxRight, child.Rectangle.Right - (int)Origin.X);
                    maxBottom = Math.Max(maxBottom, child.Rectangle.Bottom - (int)Origin.Y);
                }
            }
            Rectangle = new Rectangle(minLeft, minTop, maxRight - minLeft, maxBottom - minTop);
        }
        public void SpaceEvenlyHorizontally(int spaceBetweenItems, int x, int y)
        {
            // Hidden children keep their list place but take no space: with x 0, spacing 10 and
            // widths 50 and 30, the children land at x 0 and 60.
            int currentX = x;
            for (int i = 0; i < Entity2Ds.Count; i++)
            {
                if (!Entity2Ds[i].Hidden)
                {
                    Entity2Ds[i].LocalPosition = new Vector2(currentX, y);
                    currentX += Entity2Ds[i].Rectangle.Width + spaceBetweenItems;
                }
            }
            ValuesHaveChanged = true;
            UpdateChildValues();
        }
        public void SpaceEvenlyHorizontally(int spaceBetweenItems)
        {
            SpaceEvenlyHorizontally(spaceBetweenItems, Rectangle.Left, Rectangle.Top);
        }
        public void SpaceEvenlyHorizontallyRightToLeft(int spaceBetweenItems, int x, int y)
        {
            // Each child's right edge sits on currentX: with x 200, spacing 10 and widths 50 and
            // 30, the children land at x 150 and 110.
            int currentX = x;
            for (int i = 0; i < Entity2Ds.Count; i++)
            {
                if (!Entity2Ds[i].Hidden)
                {
                    Entity2Ds[i].LocalPosition = new Vector2(currentX - Entity2Ds[i].Rectangle.Width, y);
                    currentX -= Entity2Ds[i].Rectangle.Width + spaceBetweenItems;
                }
            }
            ValuesHaveChanged = true;
            UpdateChildValues();
        }
        public void SpaceEvenlyHorizontallyRightToLeft(int spaceBetweenItems)
        {
            SpaceEvenlyHorizontallyRightToLeft(spaceBetweenItems, Rectangle.Right, Rectangle.Top);
        }
        public void SpaceEvenlyVertically(int spaceBetweenItems, int x, int y)
        {
            // The same walk runs downwards: with y 0, spacing 5 and heights 20 and 40, the
            // children land at y 0 and 25.
            int currentY = y;
            for (int i = 0; i < Entity2Ds.Count; i++)
            {
                if (!Entity2Ds[i].Hidden)
                {
                    Entity2Ds[i].LocalPosition = new Vector2(x, currentY);
                    currentY += Entity2Ds[i].Rectangle.Height + spaceBetweenItems;
                }
            }
            ValuesHaveChanged = true;
            UpdateChildValues();
        }
        public void SpaceEvenlyVertically(int spaceBetweenItems)
        {
            SpaceEvenlyVertically(spaceBetweenItems, Rectangle.Left, Rectangle.Top);
        }
        public virtual void Draw()
        {
            // Draw order follows list order; nested groups draw their own children, and entities
            // that are neither Group nor VisibleEntity2D are skipped.
            foreach (Entity2D child in Entity2Ds)
            {
                if (child is Group)
                {
                    (child as Group).Draw();
                }
                else if (child is VisibleEntity2D)
                {
                    (child as VisibleEntity2D).Draw();
                }
            }
        }
    }
}
