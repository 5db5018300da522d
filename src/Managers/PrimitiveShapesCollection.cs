/*
 * Generates indexed triangle meshes for a box and a sphere, appending vertices and 16-bit indices
 * to lists the caller supplies. Both builders write most index values as fixed positions counted
 * from vertex 0, so the indices line up with the vertices only when both lists start empty. The
 * box builder is reached through a lazily created single instance. The sphere builder is static
 * and needs no instance. Every vertex carries a position, a normal and a texture coordinate, and
 * the sphere leaves every texture coordinate at zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BlockPuzzle.Managers
{
  public class PrimitiveShapesCollection
  {
    private static PrimitiveShapesCollection _inst;
    /// <summary>
    /// Created on first access; later reads return the same object.
    /// </summary>
    public static PrimitiveShapesCollection Inst
    {
      get
      {
        if (_inst == null)
        {
          _inst = new PrimitiveShapesCollection();
        }

        return _inst; 
      }
    }

    private PrimitiveShapesCollection()
    {
    }

    /// <summary>
    /// Centres the box on the origin using the given full edge lengths and emits 24 vertices and 36
    /// indices. Each face gets its own four vertices so it can carry a flat normal and its own
    /// texture corners. Each face's six indices form two triangles, and the index base grows by
    /// four per face (0, 4, 8 ... 20).
    /// </summary>
    public void GetBoxShapeMeshData(Vector3 sizes, List<VertexPositionNormalTexture> vertices, List<ushort> indices)
    {
      BoundingBox box = new BoundingBox(new Vector3(-sizes.X / 2, -sizes.Y / 2, -sizes.Z / 2),
          new Vector3(sizes.X / 2, sizes.Y / 2, sizes.Z / 2));

      // GetCorners returns corners 0-3 on the +Z side (Vector3.Backward) and corners 4-7 on the -Z
      // side. Each group runs top-left, top-right, bottom-right, bottom-left, which is why each
      // face below picks the corner indices it does.
      Vector3[] corners = box.GetCorners();

      Vector2[] texCoords = new Vector2[4];

      // Texture coordinates are the same for every face.
      texCoords[0] = new Vector2(0, 0);
      texCoords[1] = new Vector2(1, 0);
      texCoords[2] = new Vector2(1, 1);
      texCoords[3] = new Vector2(0, 1);

      // Back face.
      vertices.Add(new VertexPositionNormalTexture(corners[0], Vector3.Backward, texCoords[0]));
      vertices.Add(new VertexPositionNormalTexture(corners[1], Vector3.Backward, texCoords[1]));
      vertices.Add(new VertexPositionNormalTexture(corners[2], Vector3.Backward, texCoords[2]));
      vertices.Add(new VertexPositionNormalTexture(corners[3], Vector3.Backward, texCoords[3]));
      indices.Add((ushort)(0)); indices.Add((ushort)(1)); indices.Add((ushort)(2));
      indices.Add((ushort)(0)); indices.Add((ushort)(2)); indices.Add((ushort)(3));

      // Right face.
      vertices.Add(new VertexPositionNormalTexture(corners[1], Vector3.Right, texCoords[0]));
      vertices.Add(new VertexPositionNormalTexture(corners[2], Vector3.Right, texCoords[3]));
      vertices.Add(new VertexPositionNormalTexture(corners[5], Vector3.Right, texCoords[1]));
      vertices.Add(new VertexPositionNormalTexture(corners[6], Vector3.Right, texCoords[2]));
      indices.Add((ushort)(4)); indices.Add((ushort)(6)); indices.Add((ushort)(7));
      indices.Add((ushort)(4)); indices.Add((ushort)(7)); indices.Add((ushort)(5));

      // Forward face.
      vertices.Add(new VertexPositionNormalTexture(corners[4], Vector3.Forward, texCoords[1]));
      vertices.Add(new VertexPositionNormalTexture(corners[5], Vector3.Forward, texCoords[0]));
      vertices.Add(new VertexPositionNormalTexture(corners[6], Vector3.Forward, texCoords[3]));
      vertices.Add(new VertexPositionNormalTexture(corners[7], Vector3.Forward, texCoords[2]));
      indices.Add((ushort)(9)); indices.Add((ushort)(8)); indices.Add((ushort)(11));
      indices.Add((ushort)(9)); indices.Add((ushort)(11)); indices.Add((ushort)(10));

      // Left face.
      vertices.Add(new VertexPositionNormalTexture(corners[0], Vector3.Left, texCoords[1]));
      vertices.Add(new VertexPositionNormalTexture(corners[3], Vector3.Left, texCoords[2]));
      vertices.Add(new VertexPositionNormalTexture(corners[4], Vector3.Left, texCoords[0]));
      vertices.Add(new VertexPositionNormalTexture(corners[7], Vector3.Left, texCoords[3]));
      indices.Add((ushort)(14)); indices.Add((ushort)(12)); indices.Add((ushort)(13));
      indices.Add((ushort)(14)); indices.Add((ushort)(13)); indices.Add((ushort)(15));

      // Top face.
      vertices.Add(new VertexPositionNormalTexture(corners[0], Vector3.Up, texCoords[2]));
      vertices.Add(new VertexPositionNormalTexture(corners[1], Vector3.Up, texCoords[3]));
      vertices.Add(new VertexPositionNormalTexture(corners[4], Vector3.Up, texCoords[1]));
      vertices.Add(new VertexPositionNormalTexture(corners[5], Vector3.Up, texCoords[0]));
      indices.Add((ushort)(16)); indices.Add((ushort)(19)); indices.Add((ushort)(17));
      indices.Add((ushort)(16)); indices.Add((ushort)(18)); indices.Add((ushort)(19));

      // Bottom face. 
      vertices.Add(new VertexPositionNormalTexture(corners[2], Vector3.Down, texCoords[1]));
      vertices.Add(new VertexPositionNormalTexture(corners[3], Vector3.Down, texCoords[0]));
      vertices.Add(new VertexPositionNormalTexture(corners[6], Vector3.Down, texCoords[2]));
      vertices.Add(new VertexPositionNormalTexture(corners[7], Vector3.Down, texCoords[3]));
      indices.Add((ushort)(21)); indices.Add((ushort)(20)); indices.Add((ushort)(22));
      indices.Add((ushort)(21)); indices.Add((ushort)(22)); indices.Add((ushort)(23));
    }

    /// <summary>
    /// Builds a UV sphere with 24 slices. It has a top pole at index 0, then eleven rings of 24
    /// vertices at latitudes from 75 down to -75 degrees in 15-degree steps (indices 1-264), then a
    /// bottom pole at 265. Each ring vertex starts as a unit direction, which serves as the normal
    /// and is scaled by radius to give the position.
    /// </summary>
    public static void GetSphereShapeMeshData(float radius, List<VertexPositionNormalTexture> vertices, List<ushort> indices)
    {
      int sides = 24;
      Vector3 pos = new Vector3();

      float stepRadian = MathHelper.TwoPi / sides; // in radian

      vertices.Add(new VertexPositionNormalTexture(new Vector3(0, radius, 0), Vector3.Up, Vector2.Zero));

      // stack runs from 1 to 11, so the poles at 90 and -90 degrees are not repeated as rings.
      for (int stack = 1; stack < sides / 2; stack++)
      {
        float stackRadian = MathHelper.PiOver2 - stack * stepRadian;

        float Y = (float)Math.Sin(stackRadian);
        float stackRadius = (float)Math.Cos(stackRadian);

        for (int slice = 0; slice < sides; slice++)
        {
          float sliceRadian = slice * stepRadian;

          pos.X = (float)Math.Cos(sliceRadian) * stackRadius;
          pos.Y = Y;
          pos.Z = (float)Math.Sin(sliceRadian) * stackRadius;

          vertices.Add(new VertexPositionNormalTexture(pos * radius, pos, Vector2.Zero));
        }
      }

      vertices.Add(new VertexPositionNormalTexture(new Vector3(0, -radius, 0), Vector3.Down, Vector2.Zero));

      // Bottom cap: with 266 vertices, each triangle joins pole 265 to last-ring vertex 264-i and
      // its neighbour. At i=23 the wrap gives (265, 241, 264).
      for (int i = 0; i < sides; i++)
      {
        indices.Add((ushort)(vertices.Count - 1));
        indices.Add((ushort)(vertices.Count - 2 - i));
        indices.Add((ushort)(vertices.Count - 2 - ((i + 1) % sides)));
      }

      // Ten bands join ring stack to ring stack+1, with two triangles per slice. The vertex for
      // ring r, slice s sits at r*24+s+1, where the +1 skips the top pole, and left wraps slice 23
      // back to slice 0.
      for (int stack = 0; stack < sides / 2 - 2; stack++)
      {
        for (int slice = 0; slice < sides; slice++)
        {
          int left = (slice + 1) % sides;
          indices.Add((ushort)(stack * sides + left + 1)); indices.Add((ushort)(stack * sides + slice + 1)); indices.Add((ushort)((stack + 1) * sides + slice + 1));
          indices.Add((ushort)((stack + 1) * sides + left + 1)); indices.Add((ushort)(stack * sides + left + 1)); indices.Add((ushort)((stack + 1) * sides + slice + 1));
        }
      }

      // Top cap: fans out from pole 0 over the first ring, and (i+1)%24+1 closes the last triangle
      // as (0, 24, 1).
      for (int i = 0; i < sides; i++)
      {
        indices.Add((ushort)(0));
        indices.Add((ushort)(i + 1));
        indices.Add((ushort)((i + 1) % sides + 1));
      }
    }
  }
}
