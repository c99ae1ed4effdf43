using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a terrain mesh from a grid of sample values using the marching cubes lookup tables.
/// </summary>
public class TerrainMeshGenerator
{
	/// <summary>
	/// Fills the meshes with the data from the points array and surface cross value.
	/// </summary>
	/// <param name="meshToUpdate">The mesh we are filling with information.</param>
	/// <param name="data">The array of points that we are using as reference.</param>
	/// <param name="size">The width and depth of the grid we are using.</param>
	/// <param name="height">The height of the grid we are using.</param>
	/// <param name="surfaceCrossValue">The surface cross value.</param>
	public static void FillMesh(ref Mesh meshToUpdate, float[,,] data, int size, int height, float surfaceCrossValue)
	{
		// Every generated triangle gets three vertices of its own, so nothing is shared between
		// neighbouring triangles; vertCount always equals meshVerticesList.Count.
		int vertCount = 0;
		//all the vertex locations on the 12 potential triangle edges
		var edgeVertList = new Vector3[12];

		//this is going to be our data structure holding all our information
		var meshVerticesList = new List<Vector3>();
		var meshTriangleList = new List<int>();

		//these are our three nested loops, so we can create voxels across our depth, width and height
		for (int d = 0; d < size - 1; d++) {
			// The data array must be at least [size, height, size]; each cell reads its neighbour
			// at +1 on every axis, so the loops stop one short. A size or height below 2 produces
			// no cells and an empty mesh.
			for (int h = 0; h < height - 1; h++) {
				// This check only leaves the innermost loop, so the outer loops keep visiting
				// cells and can still add triangles past 64000. Each cell adds at most 15 vertices
				// per pass.
				for (int w = 0; w < size - 1; w++) {
					//for now, lets set a limit to the vertices were processing (Unity limit)
					//check if we are approaching the unity limit of 65,000
					//so 64,000 and above
						if (meshVerticesList.Count > 64000) {
							//if we are, lets break out of our voxel search
							break;
						}

					// we create our vector list, so we can find our differences
					var voxelLocation = new Vector3(d, h, w);

					// take the current point in our voxel and get the surface cross value
					var surfaceCrossA = data[d, h, w];

					// take the one to the right point in our voxel and get the surface cross value
					var surfaceCrossB = data[d + 1, h, w];

					// take the one forward point in our voxel and get the surface cross value
					var surfaceCrossC = data[d, h + 1, w];

					// take the last right-forward point in our voxel and get the surface cross value
					var surfaceCrossD = data[d + 1, h + 1, w];

					// take the down point in our voxel and get the surface cross value
					var surfaceCrossE = data[d, h, w + 1];

					// take the one to the right-down point in our voxel and get the surface cross value
					var surfaceCrossF = data[d + 1, h, w + 1];

					// take the one forward-down point in our voxel and get the surface cross value
					var surfaceCrossG = data[d, h + 1, w + 1];

					// take the last right-forward-down point in our voxel and get the surface cross value
					var surfaceCrossH = data[d + 1, h + 1, w + 1];


					//as we work our way around each voxel, we need determine which configuration we have
					//there are a total of 256 different cube configurations.
					int cubeConfigIndex = 0;

					//the bit shift operator makes it easy to see the configuration of the cube as we are going
					//to shift the bits from 0 to 7, all telling us about each vertex in the cube
					//its pretty cool, as its just bit masking and making use of the lookup table
					if (surfaceCrossA < surfaceCrossValue) {
						// A corner counts as inside when its value is strictly below
						// surfaceCrossValue; a value exactly equal to it counts as outside.
						cubeConfigIndex |= 1;
					}

					// Corners C and D take bits 8 and 4, and G and H take 128 and 64. This follows
					// the corner order the lookup tables expect, which goes around each face
					// rather than by letter.
					if (surfaceCrossB < surfaceCrossValue) {
						cubeConfigIndex |= 2;
					}

					if (surfaceCrossC < surfaceCrossValue) {
						cubeConfigIndex |= 8;
					}

					if (surfaceCrossD < surfaceCrossValue) {
						cubeConfigIndex |= 4;
					}

					if (surfaceCrossE < surfaceCrossValue) {
						// Example: if only A and E are below the threshold, the index is 1 | 16 =
						// 17.
						cubeConfigIndex |= 16; 
					}

					if (surfaceCrossF < surfaceCrossValue) {
						cubeConfigIndex |= 32;
					}

					if (surfaceCrossG < surfaceCrossValue) {
						cubeConfigIndex |= 128;
					}

					if (surfaceCrossH < surfaceCrossValue) {
						cubeConfigIndex |= 64;
					}


					// As we work outwards, we are looking for edges that we can extract our vertices from
					//Here we use the cube configuration to determine we are using the edge lookup table
					var edge = Contouring3D.EdgeTableLookup[cubeConfigIndex];

					//if this is zero, skip as there are no triangles in this position
					if (edge == 0) {
						// An index of 0 or 255 means every corner is on the same side of the
						// surface, so the edge table holds no edges for it.
						continue;
					}

					//otherwise, check each edges to find where the vertex intersections are
					var offset = 0f;
					// Each bit of the edge mask marks one of the 12 cube edges that the surface
					// crosses. The slot in edgeVertList matches the bit position, and triangle
					// indices refer to those slots.
					if ((edge & 1) > 0) {
						// Linear interpolation along the edge. Example: with A = 0.2, B = 0.6 and
						// a cross value of 0.5, the offset is 0.3 / 0.4 = 0.75. The table only
						// sets this bit when the two corners fall on opposite sides, so the
						// divisor is never zero here.
						offset = (surfaceCrossValue - surfaceCrossA) / (surfaceCrossB - surfaceCrossA);
						edgeVertList[0] = Vector3.Lerp(new Vector3(d, h, w), new Vector3(d + 1, h, w), offset);
					}

					if ((edge & 2) > 0) {
						offset = (surfaceCrossValue - surfaceCrossB) / (surfaceCrossD - surfaceCrossB);
						edgeVertList[1] = Vector3.Lerp(new Vector3(d + 1, h, w), new Vector3(d + 1, h + 1, w), offset);
					}

					if ((edge & 4) > 0) {
						offset = (surfaceCrossValue - surfaceCrossC) / (surfaceCrossD - surfaceCrossC);
						edgeVertList[2] = Vector3.Lerp(new Vector3(d, h + 1, w), new Vector3(d + 1, h + 1, w), offset);
					}

					if ((edge & 8) > 0) {
						offset = (surfaceCrossValue - surfaceCrossA) / (surfaceCrossC - surfaceCrossA);
						edgeVertList[3] = Vector3.Lerp(new Vector3(d, h, w), new Vector3(d, h + 1, w), offset);
					}

					if ((edge & 16) > 0) {
						offset = (surfaceCrossValue - surfaceCrossE) / (surfaceCrossF - surfaceCrossE);
						edgeVertList[4] = Vector3.Lerp(new Vector3(d, h, w + 1), new Vector3(d + 1, h, w + 1), offset);
					}

					if ((edge & 32) > 0) {
						offset = (surfaceCrossValue - surfaceCrossF) / (surfaceCrossH - surfaceCrossF);
						edgeVertList[5] = Vector3.Lerp(new Vector3(d + 1, h, w + 1), new Vector3(d + 1, h + 1, w + 1), offset);
					}

					if ((edge & 64) > 0) {
						offset = (surfaceCrossValue - surfaceCrossG) / (surfaceCrossH - surfaceCrossG);
						edgeVertList[6] = Vector3.Lerp(new Vector3(d, h + 1, w + 1), new Vector3(d + 1, h + 1, w + 1), offset);
					}

					if ((edge & 128) > 0) {
						offset = (surfaceCrossValue - surfaceCrossE) / (surfaceCrossG - surfaceCrossE);
						edgeVertList[7] = Vector3.Lerp(new Vector3(d, h, w + 1), new Vector3(d, h + 1, w + 1), offset);
					}

					if ((edge & 256) > 0) {
						offset = (surfaceCrossValue - surfaceCrossA) / (surfaceCrossE - surfaceCrossA);
						edgeVertList[8] = Vector3.Lerp(new Vector3(d, h, w), new Vector3(d, h, w + 1), offset);
					}

					if ((edge & 512) > 0) {
						offset = (surfaceCrossValue - surfaceCrossB) / (surfaceCrossF - surfaceCrossB);
						edgeVertList[9] = Vector3.Lerp(new Vector3(d + 1, h, w), new Vector3(d + 1, h, w + 1), offset);
					}

					if ((edge & 1024) > 0) {
						offset = (surfaceCrossValue - surfaceCrossD) / (surfaceCrossH - surfaceCrossD);
						edgeVertList[10] = Vector3.Lerp(new Vector3(d + 1, h + 1, w), new Vector3(d + 1, h + 1, w + 1), offset);
					}

					if ((edge & 2048) > 0) {
						offset = (surfaceCrossValue - surfaceCrossC) / (surfaceCrossG - surfaceCrossC);
						edgeVertList[11] = Vector3.Lerp(new Vector3(d, h + 1, w), new Vector3(d, h + 1, w + 1), offset);
					}

					// Each configuration takes 16 entries in the flat triangle table: up to 5
					// triangles of 3 indices, plus a -1 terminator. Shifting by 4 multiplies by
					// 16, so for example index 17 starts at entry 272.
					cubeConfigIndex <<= 4; // << is simply x * 2^k for left shifting 

					//Here, we can just go through our triangle lookup table, and generate each vertex accordingly
					//for as long as -1 is never hit (as enumerator)
					for (int x = 0; Contouring3D.TriangleLookupTable[cubeConfigIndex + x] != -1; x += 3) {
						// Slots in edgeVertList are overwritten cell by cell and never cleared.
						// Only slots whose edge bit is set for this cell hold current values, and
						// this relies on the table naming only those slots.
						var tri1 = Contouring3D.TriangleLookupTable[cubeConfigIndex + x];
						var tri2 = Contouring3D.TriangleLookupTable[cubeConfigIndex + x + 1];
						var tri3 = Contouring3D.TriangleLookupTable[cubeConfigIndex + x + 2];
						
						// add our points
						meshVerticesList.Add(new Vector3(edgeVertList[tri1].x, edgeVertList[tri1].y, edgeVertList[tri1].z));
						meshVerticesList.Add(new Vector3(edgeVertList[tri2].x, edgeVertList[tri2].y, edgeVertList[tri2].z));
						meshVerticesList.Add(new Vector3(edgeVertList[tri3].x, edgeVertList[tri3].y, edgeVertList[tri3].z));

						// add our new triangle to the mesh
						meshTriangleList.Add(vertCount);
						// Vertices are added in the order the table lists them, so winding and
						// facing come straight from the table.
						meshTriangleList.Add(vertCount + 1);
						meshTriangleList.Add(vertCount + 2);
						vertCount += 3;
					}
				}
			}
		}


		//generate uv coordinates for the mesh
		var meshUVCoordinates = new List<Vector2>();

		//the points for each uv mapping
		var uv00 = new Vector2(0f, 0f);
		// One UV entry is added per vertex, in sets of three, so the UV count always matches the
		// vertex count. Unity rejects mesh.uv when the counts differ.
		var uv01 = new Vector2(0f, 1f);
		var uv11 = new Vector2(1f, 1f);

		//so what we are doing here is mapping each vertex uv positiion
		for (int i = 0; i < meshVerticesList.Count; i += 3) 
		{
			meshUVCoordinates.Add(uv01);
			// Every triangle gets the same three corners of the texture.
			meshUVCoordinates.Add(uv11);
			meshUVCoordinates.Add(uv00);
	    }
		
		
		//clear.... just so we know we need it blank
		meshToUpdate.Clear();

		//create the mesh with the out vertices, calculate its normals and bounds
		meshToUpdate.vertices = meshVerticesList.ToArray();
		// Vertices must be set before triangles. Unity checks the triangle indices against the
		// current vertex array, and the earlier Clear stops stale data from failing that check.
		meshToUpdate.triangles = meshTriangleList.ToArray();
		meshToUpdate.uv = meshUVCoordinates.ToArray();
		// Normals are recalculated per face, because no vertex is shared between triangles.
		meshToUpdate.RecalculateNormals();
		meshToUpdate.RecalculateBounds();
    }
}
