// A small replacement for the SpriteTile tile-map plug-in: reads a plain text map, makes a 1x1 collider
// object for each tile and keeps the tile animations as state; the camera call does nothing.
//
// Map format: layers are blocks of rows separated by a blank line (the first block is layer 0); the
// first row is the top of the map; cells are separated by spaces, a cell is "set.tile" (e.g. 0.3) or
// "." for none. Column x of row r in a layer of H rows is the tile at (x, H-1-r).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SpriteTile
{
    [Serializable]
    public struct TileInfo
    {
        public int set;
        public int tile;

        public TileInfo(int set, int tile)
        {
            this.set = set;
            this.tile = tile;
        }
    }

    [Serializable]
    public struct Int2
    {
        public int x;
        public int y;

        public Int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public enum AnimType { Loop }

    public static class Tile
    {
        /// <summary>The tile objects of each layer of the loaded map.</summary>
        public static List<Transform>[] Colliders = new List<Transform>[0];
        public static readonly List<(TileInfo tile, int range, float speed, AnimType type)> Animated = new List<(TileInfo, int, float, AnimType)>();
        static List<(TileInfo info, Int2 position, GameObject tile)>[] layers = new List<(TileInfo, Int2, GameObject)>[0];
        static Int2 mapSize;

        public static void SetCamera()
        {
        }

        public static void LoadLevel(TextAsset level)
        {
            foreach (var layer in layers)
            {
                layer.ForEach(t => UnityEngine.Object.Destroy(t.tile));
            }
            string[][] blocks = level.text.Replace("\r", "").Split("\n\n", StringSplitOptions.RemoveEmptyEntries)
                .Select(b => b.Split('\n', StringSplitOptions.RemoveEmptyEntries)).ToArray();
            layers = new List<(TileInfo, Int2, GameObject)>[blocks.Length];
            Colliders = new List<Transform>[blocks.Length];
            mapSize = new Int2(0, 0);
            for (int l = 0; l < blocks.Length; l++)
            {
                layers[l] = new List<(TileInfo, Int2, GameObject)>();
                Colliders[l] = new List<Transform>();
                mapSize.y = Math.Max(mapSize.y, blocks[l].Length);
                for (int r = 0; r < blocks[l].Length; r++)
                {
                    string[] cells = blocks[l][r].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    mapSize.x = Math.Max(mapSize.x, cells.Length);
                    for (int x = 0; x < cells.Length; x++)
                    {
                        if (cells[x] == ".")
                        {
                            continue;
                        }
                        string[] parts = cells[x].Split('.');
                        TileInfo info = new TileInfo(int.Parse(parts[0]), int.Parse(parts[1]));
                        Int2 position = new Int2(x, blocks[l].Length - 1 - r);
                        GameObject tile = new GameObject("Tile " + cells[x]);
                        tile.transform.position = new Vector3(position.x, position.y);
                        tile.AddComponent<BoxCollider2D>();
                        layers[l].Add((info, position, tile));
                        Colliders[l].Add(tile.transform);
                    }
                }
            }
        }

        public static Int2 GetMapSize()
        {
            return mapSize;
        }

        public static void GetTilePositions(TileInfo tileInfo, int layer, ref List<Int2> positions)
        {
            positions.AddRange(layers[layer].Where(t => t.info.set == tileInfo.set && t.info.tile == tileInfo.tile).Select(t => t.position));
        }

        public static void SetLayerActive(int layer, bool active)
        {
            layers[layer].ForEach(t => t.tile.SetActive(active));
        }

        public static void AnimateTile(TileInfo tileInfo, int range, float speed, AnimType animType)
        {
            Animated.Add((tileInfo, range, speed, animType));
        }
    }
}
