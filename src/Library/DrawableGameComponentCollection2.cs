/*
 * A collection of drawable components that is itself a drawable component. It wraps one inner
 * DrawableGameComponent2 that holds its draw order, enabled and visible flags, frame data and
 * shared services, and it re-raises that component's change events as its own. Draw runs the inner
 * component and every visible child between the BeginDraw and EndDraw hooks. Update runs enabled
 * children in list order, and Reset resets the inner component and then each child. Items are
 * initialized as they are inserted or replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;

namespace MisaRia.Games.Library
{
    public class DrawableGameComponentCollection2 : Collection<IDrawableGameComponent2>,
                                                    IDrawableGameComponentCollection2
    {
        protected const int DefaultCapacity = 64;
        private Game _game;
        private int _capacity;
        /// <summary>
        /// Created by ConstructComponent in the constructor. Every state and frame property here
        /// reads or writes it.
        /// </summary>
        private DrawableGameComponent2 _component;

        public event EventHandler<EventArgs> DrawOrderChanged;
        public event EventHandler<EventArgs> VisibleChanged;

        public event EventHandler<EventArgs> UpdateOrderChanged;
        public event EventHandler<EventArgs> EnabledChanged;

        public DrawableGameComponentCollection2(Game game)
            : this(game, DefaultCapacity)
        {
        }

        public DrawableGameComponentCollection2(Game game, int capacity)
        {
            _game = game;
            _capacity = capacity;
            ConstructComponent();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
        }

        protected override void InsertItem(int index, IDrawableGameComponent2 item)
        {
            // Initialize on add is not specified in ICollection<T> but it is
            // more in keeping with the nature of GameComponentCollection.
            // This may create a problem if an IDrawableGameComponent2 is
            // a member of more than one DrawableGameComponentCollection2.
            item.Initialize();
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, IDrawableGameComponent2 item)
        {
            // See comment in InsertItem
            item.Initialize();
            base.SetItem(index, item);
        }

        public IDrawableGameComponent2 Component
        {
            get { return _component; }
        }

        /// <summary>
        /// The inner component is passed on as the sender, not this collection, so handlers see the
        /// component that changed.
        /// </summary>
        protected virtual void component_DrawOrderChanged(object sender, EventArgs e)
        {
            if (DrawOrderChanged != null)
                DrawOrderChanged(sender, e);
        }

        protected virtual void component_EnabledChanged(object sender, EventArgs e)
        {
            if (EnabledChanged != null)
                EnabledChanged(sender, e);
        }

        protected virtual void component_UpdateOrderChanged(object sender, EventArgs e)
        {
            if (UpdateOrderChanged != null)
                UpdateOrderChanged(sender, e);
        }

        protected virtual void component_VisibleChanged(object sender, EventArgs e)
        {
            if (VisibleChanged != null)
                VisibleChanged(sender, e);
        }

        public virtual void BeginDraw(GameTime gameTime)
        {
        }

        public DrawableGameComponentCollection2 Components
        {
            get { return this; }
        }

        public IContentRepository ContentRepository
        {
            get { return _component.ContentRepository; }
        }

        public IFont DefaultFont
        {
            get { return _component.DefaultFont; }
        }

        /// <summary>
        /// Only the inner component is disposed; items in the list are not.
        /// </summary>
        public void Dispose()
        {
            _component.Dispose();
            GC.SuppressFinalize(this);
        }

        public virtual void Draw(GameTime gameTime)
        {
            // This reads the inner component's flag. When it is false, nothing runs, not even the
            // hooks.
            if (Visible)
            {
                // This collection's BeginDraw runs before the inner component's, and its EndDraw
                // runs after, so children draw inside both brackets. ScreenBase uses these hooks
                // to bind and unbind its render target.
                BeginDraw(gameTime);
                _component.BeginDraw(gameTime);
                _component.Draw(gameTime);
                // Count is read once. Items added while drawing are not drawn this frame, and the
                // list must not shrink during the loop.
                int count = Count;
                for (int index = 0; index < count; index++)
                {
                    IDrawableGameComponent2 item = this[index];
                    // Null entries and hidden items are skipped.
                    if (item != null && item.Visible)
                        item.Draw(gameTime);
                }
                _component.EndDraw(gameTime);
                EndDraw(gameTime);
            }
        }

        public int DrawOrder
        {
            get { return _component.DrawOrder; }
            set { _component.DrawOrder = value; }
        }

        public virtual bool Enabled
        {
            get { return _component.Enabled; }
            set { _component.Enabled = value; }
        }

        public virtual void EndDraw(GameTime gameTime)
        {
        }

        public IFrameManager FrameManager
        {
            get { return _component.FrameManager; }
        }

        public Game Game
        {
            get { return _game; }
        }

        /// <summary>
        /// Left empty: children are initialized by InsertItem and SetItem as they enter the list.
        /// </summary>
        public virtual void Initialize()
        {
        }

        public int FirstPauseFrameNumber
        {
            get { return _component.FirstPauseFrameNumber; }
        }

        public int FirstRunFrameNumber
        {
            get { return _component.FirstRunFrameNumber; }
        }

        public bool IsFirstRunFrame
        {
            get { return _component.IsFirstRunFrame; }
            
        }

        public bool IsKeyRunFrame(int keyFrameNumber)
        {
            return _component.IsKeyRunFrame(keyFrameNumber);
        }

        public bool IsFirstPauseFrame
        {
            get { return _component.IsFirstPauseFrame; }
        }

        public bool IsKeyPauseFrame(int keyFrameNumber)
        {
            return _component.IsKeyPauseFrame(keyFrameNumber);
        }

        /// <summary>
        /// Called from the constructor. Calling it again would replace the inner component, losing
        /// its flags and frame state.
        /// </summary>
        protected void ConstructComponent()
        {
            _component = new DrawableGameComponent2(_game);
            _component.DrawOrderChanged += component_DrawOrderChanged;
            _component.EnabledChanged += component_EnabledChanged;
            _component.UpdateOrderChanged += component_UpdateOrderChanged;
            _component.VisibleChanged += component_VisibleChanged;
        }

        /// <summary>
        /// The inner component is reset first, then each non-null child in list order.
        /// </summary>
        public virtual void Reset()
        {
            _component.Reset();
            int count = Count;
            for (int index = 0; index < count; index++)
            {
                IDrawableGameComponent2 component = this[index];
                if (component != null)
                    component.Reset();
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            // When disabled, no child updates, whatever its own Enabled flag.
            if (Enabled)
            {
                int count = Count;
                for (int index = 0; index < count; index++)
                {
                    IDrawableGameComponent2 item = this[index];
                    if (item != null && item.Enabled)
                        item.Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Read-only here, whereas DrawOrder can also be set through this collection.
        /// </summary>
        public int UpdateOrder
        {
            get { return _component.UpdateOrder; }
        }

        public virtual bool Visible
        {
            get { return _component.Visible; }
            set { _component.Visible = value; }
        }
    }
}
