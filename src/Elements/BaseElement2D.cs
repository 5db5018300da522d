/*
 * Lays out a 2D screen element designed for an 800x480 reference layout and rescales it to the
 * actual viewport. The constructor stores the reference size and centre position, computes the
 * scaled values once, then registers the element with its owning screen. Size, Position and Rect
 * each check the viewport before returning, so the cached values are rebuilt only when the
 * viewport width or height differs from the last one seen.
 */
using Microsoft.Xna.Framework;
using System;
using BlockPuzzle.ScreenSystem;

namespace BlockPuzzle.Elements
{
  public class BaseElement2D
  {
    private const float DEFAULT_WIDTH = 800.0f;
    private const float DEFAULT_HEIGHT = 480.0f;

    private Vector2 _size;
    private Vector2 _position;
    private Rectangle _rect;
    
    public BaseScreen OwnerScreen { get; set; }
    public Vector2 OwnSize { get; private set; }
    public Vector2 OwnPosition { get; private set; }

    public Vector2 Size { get { UpdateSizeAndPosition(); return _size; } }
    public Vector2 Position { get { UpdateSizeAndPosition(); return _position; } }
    public Rectangle Rect { get { UpdateSizeAndPosition(); return _rect; } }

    /// <summary>
    /// Starting at -1 forces the first UpdateSizeAndPosition call to recompute, because viewport
    /// dimensions are never negative.
    /// </summary>
    private float _lastGraphicsDeviceWidth = -1.0f;
    private float _lastGraphicsDeviceHeight = -1.0f;

    public BaseElement2D(BaseScreen ownerScreen, Vector2 ownSize, Vector2 ownPosition)
    {
      if (ownerScreen == null)
      {
        throw new ArgumentNullException("ownerScreen");
      }
      
      OwnerScreen = ownerScreen;

      OwnSize = ownSize; 
      OwnPosition = ownPosition;

      UpdateSizeAndPosition();

      // Registration comes last, once the scaled values exist; AddElement ignores an element it
      // already holds.
      ownerScreen.AddElement(this);
    }

    public virtual void Draw()
    {
    }

    protected void UpdateSizeAndPosition()
    {
      if ((_lastGraphicsDeviceWidth != OwnerScreen.ScreenManager.GraphicsDevice.Viewport.Width)
          || (_lastGraphicsDeviceHeight != OwnerScreen.ScreenManager.GraphicsDevice.Viewport.Height))
      {
        _lastGraphicsDeviceWidth = OwnerScreen.ScreenManager.GraphicsDevice.Viewport.Width;
        _lastGraphicsDeviceHeight = OwnerScreen.ScreenManager.GraphicsDevice.Viewport.Height;

        _size = new Vector2(OwnSize.X * _lastGraphicsDeviceWidth / DEFAULT_WIDTH,
                            OwnSize.Y * _lastGraphicsDeviceHeight / DEFAULT_HEIGHT);

        _position = new Vector2(OwnPosition.X * _lastGraphicsDeviceWidth / DEFAULT_WIDTH,
                                OwnPosition.Y * _lastGraphicsDeviceHeight / DEFAULT_HEIGHT);

        // Position is the rectangle's centre. For example, OwnSize (220,60) at OwnPosition
        // (400,240) on a 1600x960 viewport gives size (440,120), position (800,480) and Rect
        // (580,420,440,120).
        _rect = new Rectangle((int)(_position.X - _size.X / 2), (int)(_position.Y - _size.Y / 2), (int)_size.X, (int)_size.Y);
      }
    }
  }
}
