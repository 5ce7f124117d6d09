/*
 * Implements member functions for a set of drawing objects, a draw manager, and several property
 * pages and dialogs. Most functions take their object as a raw pointer and read or write fields at
 * fixed byte offsets. The draw manager holds view direction, projection and zoom fields, which its
 * setters change. The box and rectangle helpers grow bounds one point at a time, starting from the
 * inverted rectangle that DrawManager_InitEmptyRect makes. Many drawing types only report a fixed
 * type code, return float.MaxValue as their distance and draw nothing. Each page runs its base
 * data exchange before binding its controls, and the dimensions page loads and validates shape and
 * angle values through the same control offsets.
 */
using System;

internal partial class Module1
{
	/// <summary>
	/// Converts a 2D position to integer coordinates by dividing x by the float at +144 and y by
	/// the float at +148, truncating toward zero; for x 10 with +144 at 0.5 the point's x is 20.
	/// The caller's point is filled and returned.
	/// </summary>
	internal static unsafe tagPOINT* DrawIsoPlotObj_PosToPoint(CDrawIsoPlotObj* self, tagPOINT* point, D2* pos)
	{
		float x = *(float*)pos;
		*(int*)point = (int)((double)x / (double)(*(float*)((nint)self + 144)));
		*(int*)((nint)point + 4) = (int)((double)(*(float*)((nint)pos + 4)) / (double)(*(float*)((nint)self + 148)));
		return point;
	}

	/// <summary>
	/// Returns the int field at offset 136 unchanged.
	/// </summary>
	internal static unsafe int qeq(CDrawIsoPlotObj* self)
	{
		return *(int*)((nint)self + 136);
	}

	internal static unsafe void qev(CDrawLumDatObj* self, CDC* pDC)
	{
	}

	/// <summary>
	/// Returns the int at offset 12 minus the one at offset 4 of aRect, which is bottom less top in
	/// CRect layout; with top 10 and bottom 50 that is 40. Neither the device context nor the
	/// object is read.
	/// </summary>
	internal static unsafe int DrawLumDatObj_GetHeight(CDrawLumDatObj* self, CDC* apDC, CRect* aRect)
	{
		return *(int*)((nint)aRect + 12) - *(int*)((nint)aRect + 4);
	}

	/// <summary>
	/// Builds a LOGPEN in a scratch area inside the object at +28: style from +20, width from +24
	/// with 1 as the second width value, and color from +4. Every call overwrites that area. The
	/// handle from CreatePenIndirect then goes with pen to uky, whose result is returned.
	/// </summary>
	internal static unsafe int DrawLumDatObj_CreatePen(CDrawLumDatObj* self, CPen* pen)
	{
		CDrawLumDatObj* logPen = (CDrawLumDatObj*)((nint)self + 28);
		*(int*)logPen = *(int*)((nint)self + 20);
		*(int*)((nint)self + 32) = *(int*)((nint)self + 24);
		*(int*)((nint)self + 36) = 1;
		*(int*)((nint)self + 40) = *(int*)((nint)self + 4);
		return uky((CGdiObject*)pen, (void*)CreatePenIndirect((tagLOGPEN*)logPen));
	}

	/// <summary>
	/// Same pattern for brushes: a LOGBRUSH at +44 gets style from +16, color from +12 and a hatch
	/// of 0 before CreateBrushIndirect, so the area from +44 to +52 is rewritten on every call.
	/// </summary>
	internal static unsafe int DrawLumDatObj_CreateBrush(CDrawLumDatObj* self, CBrush* brush)
	{
		CDrawLumDatObj* logBrush = (CDrawLumDatObj*)((nint)self + 44);
		*(int*)logBrush = *(int*)((nint)self + 16);
		*(int*)((nint)self + 48) = *(int*)((nint)self + 12);
		*(int*)((nint)self + 52) = 0;
		return uky((CGdiObject*)brush, (void*)CreateBrushIndirect((tagLOGBRUSH*)logBrush));
	}

	/// <summary>
	/// Returns the fixed type code 4; each GetType in this class returns its own constant, so codes
	/// must stay distinct between drawing types.
	/// </summary>
	internal static unsafe EDrawObjType DrawLumObj_GetType(CDrawLumObj* self)
	{
		return (EDrawObjType)4;
	}

	/// <summary>
	/// Passes self, seen as a CDrawObj, to qhg.
	/// </summary>
	internal static unsafe void qff(CDrawLumObj* self)
	{
		qhg((CDrawObj*)self);
	}

	internal static unsafe void DrawLumObj_ExtendRect(CDrawLumObj* self, CRect* rect, CDrawManager* pDrawman)
	{
		// The loop runs only when uby on the int at +24 is positive. vmg is called again after
		// each qfk call, so the bound is rechecked on every pass.
		if (uby(*(int*)((nint)self + 24)) > 0)
		{
			int index = 0;
			if (0 < vmg(*(int*)((nint)self + 24)))
			{
				do
				{
					qfk(self, index, rect, pDrawman);
					index++;
				}
				while (index < vmg(*(int*)((nint)self + 24)));
			}
		}
	}

	/// <summary>
	/// Calls delete on the int at +4, the same value the view-direction and camera setters pass to
	/// tsw, ubh and voa.
	/// </summary>
	internal static unsafe void DrawManager_Destroy(CDrawManager* self)
	{
		delete(*(int*)((nint)self + 4));
	}

	/// <summary>
	/// The new direction is stored at +48 before the switch, so values outside 1 to 7 are kept but
	/// make no tsw call. The switch subtracts 1, so direction 1 is case 0. The angles are
	/// single-precision multiples of pi: direction 2 gives pi third; 3 and 4 give minus and plus
	/// half pi first with minus half pi third; 5 gives only minus half pi third; 6 gives pi and
	/// minus half pi; 7 gives minus three eighths of pi third.
	/// </summary>
	internal static unsafe void DrawManager_SetViewDir(CDrawManager* self, EViewDir aViewDir)
	{
		*(int*)((nint)self + 48) = (int)aViewDir;
		switch ((int)aViewDir - 1)
		{
			case 0:
				tsw(*(int*)((nint)self + 4), 0.0, 0.0, 0.0, 0.0);
				break;
			case 1:
				tsw(*(int*)((nint)self + 4), 0.0, 0.0, 3.1415927410125732, 0.0);
				break;
			case 2:
				tsw(*(int*)((nint)self + 4), -1.5707963705062866, 0.0, -1.5707963705062866, 0.0);
				break;
			case 3:
				tsw(*(int*)((nint)self + 4), 1.5707963705062866, 0.0, -1.5707963705062866, 0.0);
				break;
			case 4:
				tsw(*(int*)((nint)self + 4), 0.0, 0.0, -1.5707963705062866, 0.0);
				break;
			case 5:
				tsw(*(int*)((nint)self + 4), 3.1415927410125732, 0.0, -1.5707963705062866, 0.0);
				break;
			case 6:
				tsw(*(int*)((nint)self + 4), 0.0, 0.0, -1.1780972480773926, 0.0);
				break;
		}
	}

	/// <summary>
	/// Sets left and bottom to 16380 and top and right to -16380, an inverted rectangle. The first
	/// ExtendRectByPoint then replaces all four sides with that point, so after point (5, 7) the
	/// rectangle is left 5, right 5, top 7, bottom 7.
	/// </summary>
	internal static unsafe void DrawManager_InitEmptyRect(CDrawManager* self, CRect* rect)
	{
		*(int*)rect = 16380;
		*(int*)((nint)rect + 8) = -16380;
		*(int*)((nint)rect + 4) = -16380;
		*(int*)((nint)rect + 12) = 16380;
	}

	/// <summary>
	/// After the camera is handed to ubh and voa runs, the view direction at +48 is reset to 0,
	/// which matches no case in the DrawManager_SetViewDir switch.
	/// </summary>
	internal static unsafe void DrawManager_SetCamera(CDrawManager* self, Pos* pCamera)
	{
		ubh(*(int*)((nint)self + 4), pCamera);
		voa(*(int*)((nint)self + 4));
		*(int*)((nint)self + 48) = 0;
	}

	/// <summary>
	/// Stores the projection method in the field at offset 0; nothing else is recomputed.
	/// </summary>
	internal static unsafe void DrawManager_SetProjMethod(CDrawManager* self, EProjMethod aProjMethod)
	{
		*(int*)self = (int)aProjMethod;
	}

	/// <summary>
	/// Clamps z to 0.001 through 1000, then rescales by the ratio of the new zoom to the old one at
	/// +64. The floats at +8 and +12 are multiplied by that ratio and the one at +56 is divided by
	/// it. Going from zoom 2 to 4 gives ratio 2, so +8 and +12 double and +56 halves. Because the
	/// ratio divides by the stored zoom, +64 must be nonzero before the first call; after one call
	/// it is at least 0.001.
	/// </summary>
	internal static unsafe void DrawManager_SetZoom(CDrawManager* self, float z)
	{
		if (z < 0.001f)
		{
			z = 0.001f;
		}
		if (z > 1000.0)
		{
			z = 1000f;
		}
		double scale = (double)z / (double)(*(float*)((nint)self + 64));
		*(float*)((nint)self + 8) = (float)(*(float*)((nint)self + 8) * scale);
		*(float*)((nint)self + 12) = (float)(*(float*)((nint)self + 12) * scale);
		*(float*)((nint)self + 56) = (float)(*(float*)((nint)self + 56) / scale);
		*(float*)((nint)self + 64) = z;
	}

	internal static unsafe EDrawObjType DrawMountainObj_GetType(CDrawMountainObj* self)
	{
		return (EDrawObjType)15;
	}

	/// <summary>
	/// Returns float.MaxValue, the largest float, so this object never ranks below any finite
	/// distance when distances are compared.
	/// </summary>
	internal static unsafe float DrawMountainObj_Distance(CDrawMountainObj* self, CPoint* mouse_pos, CDrawManager* pDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawMountainObj_Draw(CDrawMountainObj* self, CDC* pDC, CDrawManager* pDrawman)
	{
	}

	/// <summary>
	/// Packs three bytes into one value. With useColor the top byte is 192 - 192·sin(pi·shade), the
	/// middle byte is 255·shade and the low byte is 128 - 127·cos(3·pi·shade). Shade 0 gives
	/// 0xC00001 and shade 0.5 gives 0x007F80.
	/// </summary>
	internal static unsafe uint DrawObj_GetShadeColor(CDrawObj* self, float shade, int useColor)
	{
		if (useColor != 0)
		{
			return ((uint)(byte)(int)(192.0 - Math.Sin(shade * Math.PI) * 192.0) << 8 | (byte)(int)(shade * 255.0)) << 8 | (byte)(int)(128.0 - Math.Cos(shade * 3.0 * Math.PI) * 127.0);
		}
		// Without color all three bytes get one grey level: 64 minus the truncated value of
		// shade·-166. Shade 0 gives 64, 0.5 gives 147 and 1 gives 230.
		byte grey = (byte)(64 - (int)(shade * -166.0));
		return ((uint)grey << 8 | grey) << 8 | grey;
	}

	internal static unsafe uint DrawObj_GetColor(CDrawObj* self, CDC* apDC)
	{
		// Index 24 of GetDeviceCaps is NUMCOLORS. A device reporting 2 colors or fewer gets 0,
		// while -1, which GDI reports for devices with more than 8 bits per pixel, falls through
		// to the object's color at +4.
		int deviceCaps = GetDeviceCaps(*(int*)((nint)apDC + 8), 24);
		if (deviceCaps != -1 && deviceCaps <= 2)
		{
			return 0u;
		}
		return (uint)(*(int*)((nint)self + 4));
	}

	/// <summary>
	/// Grows a box to contain p. topleftfront keeps the smallest x and the largest y and z;
	/// botrightback keeps the largest x and the smallest y and z. With topleftfront (0,5,5),
	/// botrightback (4,0,0) and p (-1,2,7), topleftfront becomes (-1,5,7) and botrightback stays
	/// (4,0,0).
	/// </summary>
	internal static unsafe void ExtendBoxByPoint(D3* topleftfront, D3* botrightback, D3* p)
	{
		float frontX = *(float*)topleftfront;
		float pointX = *(float*)p;
		float compareX = pointX;
		if ((double)frontX > (double)compareX)
		{
			*(float*)topleftfront = pointX;
		}
		float frontY = *(float*)((nint)topleftfront + 4);
		float pointY = *(float*)((nint)p + 4);
		if ((double)frontY < (double)pointY)
		{
			*(float*)((nint)topleftfront + 4) = (float)(double)pointY;
		}
		float frontZ = *(float*)((nint)topleftfront + 8);
		float pointZ = *(float*)((nint)p + 8);
		if ((double)frontZ < (double)pointZ)
		{
			*(float*)((nint)topleftfront + 8) = (float)(double)pointZ;
		}
		float backX = *(float*)botrightback;
		pointX = *(float*)p;
		float compareBackX = pointX;
		if ((double)backX < (double)compareBackX)
		{
			*(float*)botrightback = pointX;
		}
		float backY = *(float*)((nint)botrightback + 4);
		pointY = *(float*)((nint)p + 4);
		if ((double)backY > (double)pointY)
		{
			*(float*)((nint)botrightback + 4) = (float)(double)pointY;
		}
		float backZ = *(float*)((nint)botrightback + 8);
		pointZ = *(float*)((nint)p + 8);
		if ((double)backZ > (double)pointZ)
		{
			*(float*)((nint)botrightback + 8) = (float)(double)pointZ;
		}
	}

	/// <summary>
	/// Uses the same per-axis tests as ExtendBoxByPoint, but against p shifted by radius. The x of
	/// topleftfront is lowered only to p.x + radius, and its y and z are raised only to p minus
	/// radius. The x of botrightback is raised only to p.x - radius, and its y and z are lowered
	/// only to p plus radius. With topleftfront x 10, p.x 3 and radius 1, x becomes 4. self is not
	/// read.
	/// </summary>
	internal static unsafe void DrawObj_ExtendBoxByPointRadius(CDrawObj* self, D3* topleftfront, D3* botrightback, D3* p, float radius)
	{
		float frontX = *(float*)topleftfront;
		float pointX = *(float*)p;
		float compareX = pointX;
		if ((double)frontX > (double)compareX + (double)radius)
		{
			float baseX = pointX;
			*(float*)topleftfront = (float)((double)baseX + (double)radius);
		}
		float frontY = *(float*)((nint)topleftfront + 4);
		double limitY = (double)(*(float*)((nint)p + 4)) - (double)radius;
		if ((double)frontY < limitY)
		{
			*(float*)((nint)topleftfront + 4) = (float)limitY;
		}
		float frontZ = *(float*)((nint)topleftfront + 8);
		double limitZ = (double)(*(float*)((nint)p + 8)) - (double)radius;
		if ((double)frontZ < limitZ)
		{
			*(float*)((nint)topleftfront + 8) = (float)limitZ;
		}
		float backX = *(float*)botrightback;
		pointX = *(float*)p;
		float compareBackX = pointX;
		if ((double)backX < (double)compareBackX - (double)radius)
		{
			float baseBackX = pointX;
			*(float*)botrightback = (float)((double)baseBackX - (double)radius);
		}
		float backY = *(float*)((nint)botrightback + 4);
		double backLimitY = (double)radius + (double)(*(float*)((nint)p + 4));
		if ((double)backY > backLimitY)
		{
			*(float*)((nint)botrightback + 4) = (float)backLimitY;
		}
		float backZ = *(float*)((nint)botrightback + 8);
		double backLimitZ = (double)radius + (double)(*(float*)((nint)p + 8));
		if ((double)backZ > backLimitZ)
		{
			*(float*)((nint)botrightback + 8) = (float)backLimitZ;
		}
	}

	internal static unsafe void ExtendRectByPoint(CRect* rect, CPoint* p)
	{
		// Grows the rectangle to include p with y pointing up: top keeps the largest y and bottom
		// the smallest. This matches the inverted start from DrawManager_InitEmptyRect.
		int leftX = *(int*)p;
		if (*(int*)rect > leftX)
		{
			*(int*)rect = leftX;
		}
		int rightX = *(int*)p;
		if (*(int*)((nint)rect + 8) < rightX)
		{
			*(int*)((nint)rect + 8) = rightX;
		}
		int topY = *(int*)((nint)p + 4);
		if (*(int*)((nint)rect + 4) < topY)
		{
			*(int*)((nint)rect + 4) = topY;
		}
		int bottomY = *(int*)((nint)p + 4);
		if (*(int*)((nint)rect + 12) > bottomY)
		{
			*(int*)((nint)rect + 12) = bottomY;
		}
	}

	internal static unsafe EDrawObjType DrawObsObj_GetType(CDrawObsObj* self)
	{
		return (EDrawObjType)8;
	}

	internal static unsafe EDrawObjType DrawObstacleObj_GetType(CDrawObstacleObj* self)
	{
		return (EDrawObjType)9;
	}

	internal static unsafe float DrawObstacleObj_Distance(CDrawObstacleObj* self, CPoint* mouse_pos, CDrawManager* pDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawObstacleObj_Draw(CDrawObstacleObj* self, CDC* pDC, CDrawManager* pDrawman)
	{
	}

	internal static unsafe EDrawObjType DrawOrientationObj_GetType(CDrawOrientationObj* self)
	{
		return (EDrawObjType)24;
	}

	internal static unsafe void DrawOrientationObj_ExtendBox(CDrawOrientationObj* self, D3* topleftfront, D3* botrightback, CDrawManager* pDrawman)
	{
	}

	internal static unsafe void DrawOrientationObj_ExtendRect(CDrawOrientationObj* self, CRect* rect, CDrawManager* pDrawman)
	{
	}

	internal static unsafe float DrawOrientationObj_Distance(CDrawOrientationObj* self, CPoint* mouse_pos, CDrawManager* pDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawOrientationObj_Draw(CDrawOrientationObj* self, CDC* pDC, CDrawManager* pDrawman)
	{
	}

	/// <summary>
	/// Allocates 248 bytes and, when the block is non-null, lets qiw build the copy from self; a
	/// null block gives a null result. If qiw throws, constructed is still false, so the finally
	/// block hands the block and mie to ___CxxCallUnwindDelDtor before the exception continues.
	/// </summary>
	internal static unsafe CDrawLumDatObj* DrawPolar_Clone(CDrawPolar* self)
	{
		CDrawPolar* copy = (CDrawPolar*)@new(248u);
		bool constructed = false;
		CDrawLumDatObj* result;
		try
		{
			if (copy != null)
			{
				result = (CDrawLumDatObj*)qiw(copy, self);
				constructed = true;
				return result;
			}
			result = null;
			constructed = true;
			return result;
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&mie), (void*)copy);
			}
		}
	}

	/// <summary>
	/// Writes aValue to the float at +204 with no range check.
	/// </summary>
	internal static unsafe void qjj(CDrawPolar* self, float aValue)
	{
		*(float*)((nint)self + 204) = aValue;
	}

	/// <summary>
	/// Sets the int flag at +184 to 1 along with the value at +180; nothing here clears the flag
	/// again.
	/// </summary>
	internal static unsafe void qjo(CDrawPolar* self, float value)
	{
		*(int*)((nint)self + 184) = 1;
		*(float*)((nint)self + 180) = value;
	}

	/// <summary>
	/// Raises _X to an integer power by squaring over the bits of the absolute value of _Y, then
	/// takes the reciprocal when _Y is negative. For 2 and 5 (binary 101): product 2 and _X 4; the
	/// bit is clear and _X becomes 16; product 32, then stop. For 2 and -2 the result is 1/4. Any
	/// _X with exponent 0 gives 1, since the loop breaks before any multiply.
	/// </summary>
	internal static float PowInt(float _X, int _Y)
	{
		uint exponent;
		if (_Y >= 0)
		{
			exponent = (uint)_Y;
		}
		else
		{
			// In an unchecked context -int.MinValue stays int.MinValue, and the uint cast then
			// yields 2147483648, the right magnitude.
			exponent = (uint)(-_Y);
		}
		float product = 1f;
		while (true)
		{
			if ((exponent & 1u) != 0)
			{
				product = (float)((double)product * (double)_X);
			}
			// Shifting and testing before squaring ends the loop right after the last set bit, so
			// _X is never squared once more than needed.
			exponent >>= 1;
			if (exponent == 0)
			{
				break;
			}
			double square = _X;
			_X = (float)(square * square);
		}
		float result;
		if (_Y < 0)
		{
			result = (float)(1.0 / product);
		}
		else
		{
			result = product;
		}
		return result;
	}

	internal static unsafe EDrawObjType DrawPolyBlockObj_GetType(CDrawPolyBlockObj* self)
	{
		return (EDrawObjType)18;
	}

	internal static unsafe float DrawPolyBlockObj_Distance(CDrawPolyBlockObj* self, CPoint* mouse_pos, CDrawManager* pDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawPolyBlockObj_Draw(CDrawPolyBlockObj* self, CDC* pDC, CDrawManager* pDrawman)
	{
	}

	internal static unsafe EDrawObjType DrawPolyLineObj_GetType(CDrawPolyLineObj* self)
	{
		return (EDrawObjType)19;
	}

	internal static unsafe float DrawPolyLineObj_Distance(CDrawPolyLineObj* self, CPoint* mouse_pos, CDrawManager* pDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawPolyLineObj_Draw(CDrawPolyLineObj* self, CDC* pDC, CDrawManager* pDrawman)
	{
	}

	internal static unsafe EDrawObjType DrawRepAxesObj_GetType(CDrawRepAxesObj* self)
	{
		return (EDrawObjType)22;
	}

	internal static unsafe void DrawRepAxesObj_ExtendBox(CDrawRepAxesObj* self, D3* topleftfront, D3* botrightback, CDrawManager* pDrawman)
	{
	}

	internal static unsafe void DrawRepAxesObj_ExtendRect(CDrawRepAxesObj* self, CRect* rect, CDrawManager* pDrawman)
	{
	}

	internal static unsafe float DrawRepAxesObj_Distance(CDrawRepAxesObj* self, CPoint* mouse_pos, CDrawManager* pDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawRepAxesObj_Draw(CDrawRepAxesObj* self, CDC* pDC, CDrawManager* pDrawman)
	{
	}

	internal static unsafe EDrawObjType DrawRoadSchemeObj_GetType(CDrawRoadSchemeObj* self)
	{
		return (EDrawObjType)25;
	}

	/// <summary>
	/// Only view directions 1 and 5 draw, through qkz and qla; every other direction draws nothing.
	/// </summary>
	internal static unsafe void DrawRoadSchemeObj_DrawForViewDir(CDrawRoadSchemeObj* self, CDC* pDC, CDrawManager* pDrawman)
	{
		EViewDir viewDir = qge(pDrawman);
		if (viewDir == (EViewDir)1)
		{
			qkz(self, pDC, pDrawman);
		}
		else if (viewDir == (EViewDir)5)
		{
			qla(self, pDC, pDrawman);
		}
	}

	/// <summary>
	/// Writes eight D3 slots 12 bytes apart, so p must have room for eight. The four corners at y
	/// -24 come first, then the four at y 24, each set in the order (-w, -0.9), (w, -0.9), (w, 9),
	/// (-w, 9) for the first and third values passed to uvu. The half width w is 6.5 when the int
	/// at +24 is 6 and 8.25 otherwise.
	/// </summary>
	internal static unsafe void DrawRoadSchemeObj_GetCorners(CDrawRoadSchemeObj* self, D3* p)
	{
		float halfWidth;
		if (*(int*)((nint)self + 24) == 6)
		{
			halfWidth = 6.5f;
		}
		else
		{
			halfWidth = 8.25f;
		}
		float negativeHalfWidth = -halfWidth;
		uvu(p, negativeHalfWidth, -24f, -0.9f);
		uvu((D3*)((nint)p + 12), halfWidth, -24f, -0.9f);
		uvu((D3*)((nint)p + 24), halfWidth, -24f, 9f);
		uvu((D3*)((nint)p + 36), negativeHalfWidth, -24f, 9f);
		uvu((D3*)((nint)p + 48), negativeHalfWidth, 24f, -0.9f);
		uvu((D3*)((nint)p + 60), halfWidth, 24f, -0.9f);
		uvu((D3*)((nint)p + 72), halfWidth, 24f, 9f);
		uvu((D3*)((nint)p + 84), negativeHalfWidth, 24f, 9f);
	}

	internal static unsafe float DrawRoadSchemeObj_Distance(CDrawRoadSchemeObj* self, CPoint* mouse_pos, CDrawManager* pDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawRoadSchemeObj_Draw(CDrawRoadSchemeObj* self, CDC* pDC, CDrawManager* pDrawman)
	{
	}

	internal static unsafe EDrawObjType DrawRoomObj_GetType(CDrawRoomObj* self)
	{
		return 0;
	}

	internal static unsafe float DrawRoomObj_Distance(CDrawRoomObj* self, CPoint* mouse_pos, CDrawManager* pDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawRoomObj_Draw(CDrawRoomObj* self, CDC* pDC, CDrawManager* pDrawman)
	{
	}

	internal static unsafe EDrawObjType DrawScreenAxesObj_GetType(CDrawScreenAxesObj* self)
	{
		return (EDrawObjType)23;
	}

	internal static unsafe void DrawScreenAxesObj_ExtendBox(CDrawScreenAxesObj* self, D3* aTopLeftFront, D3* aBotRightBack, CDrawManager* apDrawman)
	{
	}

	internal static unsafe void DrawScreenAxesObj_ExtendRect(CDrawScreenAxesObj* self, CRect* aRect, CDrawManager* apDrawman)
	{
	}

	internal static unsafe float DrawScreenAxesObj_Distance(CDrawScreenAxesObj* self, CPoint* aMousePos, CDrawManager* apDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawScreenAxesObj_Draw(CDrawScreenAxesObj* self, CDC* apDC, CDrawManager* apDrawman)
	{
	}

	internal static unsafe EDrawObjType DrawShapeObj_GetType(CDrawShapeObj* self)
	{
		return (EDrawObjType)10;
	}

	internal static unsafe float DrawShapeObj_Distance(CDrawShapeObj* self, CPoint* mouse_pos, CDrawManager* pDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawShapeObj_Draw(CDrawShapeObj* self, CDC* pDC, CDrawManager* pDrawman)
	{
	}

	internal static unsafe EDrawObjType DrawTextualTableObj_GetType(CDrawTextualTableObj* self)
	{
		return (EDrawObjType)14;
	}

	internal static unsafe void qmw(CDrawTextualTableObj* self, CDC* apDC, CDrawManager* apDrawman)
	{
	}

	internal static unsafe void DrawTextualTableObj_ExtendBox(CDrawTextualTableObj* self, D3* aTopLeftFront, D3* aBotRightBack, CDrawManager* apDrawman)
	{
	}

	internal static unsafe void DrawTextualTableObj_ExtendRect(CDrawTextualTableObj* self, CRect* aRect, CDrawManager* apDrawman)
	{
	}

	/// <summary>
	/// Key code 107 adds 1 and code 109 subtracts 1 from the int at +356. Other codes and aNRepCnt
	/// are ignored, and the counter has no bounds.
	/// </summary>
	internal static unsafe void DrawTextualTableObj_HandleKey(CDrawTextualTableObj* self, uint aNChar, uint aNRepCnt)
	{
		if (aNChar != 107)
		{
			if (aNChar == 109)
			{
				*(int*)((nint)self + 356) = *(int*)((nint)self + 356) + -1;
			}
		}
		else
		{
			*(int*)((nint)self + 356) = *(int*)((nint)self + 356) + 1;
		}
	}

	internal static unsafe float DrawTextualTableObj_Distance(CDrawTextualTableObj* self, CPoint* aMousePos, CDrawManager* apDrawman)
	{
		return float.MaxValue;
	}

	internal static unsafe void DrawTextualTableObj_Draw(CDrawTextualTableObj* self, CDC* pDC, CDrawManager* apDrawman)
	{
	}

	/// <summary>
	/// Passes the object embedded at +24 to uts; the spreadsheet is stored inside the table object,
	/// not behind a pointer.
	/// </summary>
	internal static unsafe void qnh(CDrawTextualTableObj* self)
	{
		uts((CClxSpreadSheet*)((nint)self + 24));
	}

	/// <summary>
	/// Returns 1 without touching pArch, so nothing is read or written.
	/// </summary>
	internal static unsafe short OpenLine_Serialize(COpenLine* self, CClxArchive* pArch)
	{
		return 1;
	}

	/// <summary>
	/// The base exchange runs first, then each control ID is bound to a control embedded in the
	/// page at its own offset; each ID must stay paired with its offset.
	/// </summary>
	internal static unsafe void LumCartesianPage_DoDataExchange(CLumCartesianPage* self, CDataExchange* pDX)
	{
		tze((CClxPropertyPage*)self, pDX);
		DDX_Control(pDX, 7044, (CWnd*)((nint)self + 176));
		DDX_Control(pDX, 7041, (CWnd*)((nint)self + 292));
		DDX_Control(pDX, 7042, (CWnd*)((nint)self + 452));
	}

	/// <summary>
	/// Ignores self and returns the map from qnt; each GetMessageMap here does the same with its
	/// own function.
	/// </summary>
	internal static unsafe AFX_MSGMAP* LumCartesianPage_GetMessageMap(CLumCartesianPage* self)
	{
		return (AFX_MSGMAP*)qnt();
	}

	/// <summary>
	/// Same order as the other pages: the base exchange, then 35 control bindings.
	/// </summary>
	internal static unsafe void LumDescriptionPage_DoDataExchange(CLumDescriptionPage* self, CDataExchange* pDX)
	{
		tze((CClxPropertyPage*)self, pDX);
		DDX_Control(pDX, 7058, (CWnd*)((nint)self + 196));
		DDX_Control(pDX, 7056, (CWnd*)((nint)self + 356));
		DDX_Control(pDX, 7053, (CWnd*)((nint)self + 516));
		DDX_Control(pDX, 7052, (CWnd*)((nint)self + 676));
		DDX_Control(pDX, 7050, (CWnd*)((nint)self + 836));
		DDX_Control(pDX, 7049, (CWnd*)((nint)self + 996));
		DDX_Control(pDX, 7048, (CWnd*)((nint)self + 1156));
		DDX_Control(pDX, 7047, (CWnd*)((nint)self + 1316));
		DDX_Control(pDX, 7046, (CWnd*)((nint)self + 1476));
		DDX_Control(pDX, 7045, (CWnd*)((nint)self + 1636));
		DDX_Control(pDX, 7080, (CWnd*)((nint)self + 1796));
		DDX_Control(pDX, 7078, (CWnd*)((nint)self + 1912));
		DDX_Control(pDX, 7082, (CWnd*)((nint)self + 2028));
		DDX_Control(pDX, 7079, (CWnd*)((nint)self + 2144));
		DDX_Control(pDX, 7081, (CWnd*)((nint)self + 2260));
		DDX_Control(pDX, 7077, (CWnd*)((nint)self + 2376));
		DDX_Control(pDX, 7076, (CWnd*)((nint)self + 2492));
		DDX_Control(pDX, 7075, (CWnd*)((nint)self + 2608));
		DDX_Control(pDX, 7074, (CWnd*)((nint)self + 2724));
		DDX_Control(pDX, 7073, (CWnd*)((nint)self + 2840));
		DDX_Control(pDX, 7072, (CWnd*)((nint)self + 2956));
		DDX_Control(pDX, 7071, (CWnd*)((nint)self + 3072));
		DDX_Control(pDX, 7070, (CWnd*)((nint)self + 3188));
		DDX_Control(pDX, 7069, (CWnd*)((nint)self + 3304));
		DDX_Control(pDX, 7068, (CWnd*)((nint)self + 3420));
		DDX_Control(pDX, 7067, (CWnd*)((nint)self + 3536));
		DDX_Control(pDX, 7066, (CWnd*)((nint)self + 3652));
		DDX_Control(pDX, 7065, (CWnd*)((nint)self + 3768));
		DDX_Control(pDX, 7064, (CWnd*)((nint)self + 3884));
		DDX_Control(pDX, 7055, (CWnd*)((nint)self + 4000));
		DDX_Control(pDX, 7054, (CWnd*)((nint)self + 4172));
		DDX_Control(pDX, 7051, (CWnd*)((nint)self + 4344));
		DDX_Control(pDX, 7057, (CWnd*)((nint)self + 4516));
		DDX_Control(pDX, 7060, (CWnd*)((nint)self + 4688));
		DDX_Control(pDX, 7059, (CWnd*)((nint)self + 4860));
	}

	internal static unsafe AFX_MSGMAP* LumDescriptionPage_GetMessageMap(CLumDescriptionPage* self)
	{
		return (AFX_MSGMAP*)qod();
	}

	internal static unsafe AFX_MSGMAP* LumDetailsSheet_GetMessageMap(CLumDetailsSheet* self)
	{
		return (AFX_MSGMAP*)qoh();
	}

	/// <summary>
	/// Passes lumType and the int at +672 of the sheet to vpn.
	/// </summary>
	internal static unsafe void qom(CLumDetailsSheet* self, CLumType* lumType)
	{
		vpn(lumType, *(int*)((nint)self + 672));
	}

	/// <summary>
	/// The combos bound at +3512 and +4000 are the second and first shape selectors that the shape
	/// handlers, validators and loaders below read.
	/// </summary>
	internal static unsafe void LumDimensionsPage_DoDataExchange(CLumDimensionsPage* self, CDataExchange* pDX)
	{
		tze((CClxPropertyPage*)self, pDX);
		DDX_Control(pDX, 7039, (CWnd*)((nint)self + 176));
		DDX_Control(pDX, 7028, (CWnd*)((nint)self + 292));
		DDX_Control(pDX, 7025, (CWnd*)((nint)self + 408));
		DDX_Control(pDX, 7024, (CWnd*)((nint)self + 524));
		DDX_Control(pDX, 7021, (CWnd*)((nint)self + 640));
		DDX_Control(pDX, 7016, (CWnd*)((nint)self + 756));
		DDX_Control(pDX, 7015, (CWnd*)((nint)self + 928));
		DDX_Control(pDX, 7014, (CWnd*)((nint)self + 1100));
		DDX_Control(pDX, 7013, (CWnd*)((nint)self + 1272));
		DDX_Control(pDX, 7012, (CWnd*)((nint)self + 1444));
		DDX_Control(pDX, 7010, (CWnd*)((nint)self + 1604));
		DDX_Control(pDX, 7009, (CWnd*)((nint)self + 1776));
		DDX_Control(pDX, 7008, (CWnd*)((nint)self + 1948));
		DDX_Control(pDX, 7036, (CWnd*)((nint)self + 2120));
		DDX_Control(pDX, 7037, (CWnd*)((nint)self + 2236));
		DDX_Control(pDX, 7038, (CWnd*)((nint)self + 2352));
		DDX_Control(pDX, 7031, (CWnd*)((nint)self + 2468));
		DDX_Control(pDX, 7034, (CWnd*)((nint)self + 2584));
		DDX_Control(pDX, 7035, (CWnd*)((nint)self + 2700));
		DDX_Control(pDX, 7020, (CWnd*)((nint)self + 2816));
		DDX_Control(pDX, 7022, (CWnd*)((nint)self + 2932));
		DDX_Control(pDX, 7019, (CWnd*)((nint)self + 3048));
		DDX_Control(pDX, 7027, (CWnd*)((nint)self + 3164));
		DDX_Control(pDX, 7029, (CWnd*)((nint)self + 3280));
		DDX_Control(pDX, 7026, (CWnd*)((nint)self + 3396));
		DDX_Control(pDX, 7007, (CWnd*)((nint)self + 3512));
		DDX_Control(pDX, 7006, (CWnd*)((nint)self + 4000));
	}

	internal static unsafe AFX_MSGMAP* LumDimensionsPage_GetMessageMap(CLumDimensionsPage* self)
	{
		return (AFX_MSGMAP*)qot();
	}

	/// <summary>
	/// Casts the selected index of the combo at +3512 straight to ELumShape, so the combo's entry
	/// order must match the enum values.
	/// </summary>
	internal static unsafe void LumDimensionsPage_OnSecondShapeSelChange(CLumDimensionsPage* self)
	{
		qoz(self, (ELumShape)txf((CClxComboBox*)((nint)self + 3512)));
	}

	/// <summary>
	/// Same as LumDimensionsPage_OnSecondShapeSelChange for the combo at +4000, handed to qoy
	/// instead.
	/// </summary>
	internal static unsafe void LumDimensionsPage_OnFirstShapeSelChange(CLumDimensionsPage* self)
	{
		qoy(self, (ELumShape)txf((CClxComboBox*)((nint)self + 4000)));
	}

	internal static unsafe int LumDimensionsPage_ValidateFirstShape(CLumDimensionsPage* self, int aGiveMsg)
	{
		// Only the edits the chosen shape uses are checked: one for shape 1, two for shape 2,
		// three for shape 3. Any other selection passes. The edits at +1776, +1604 and +1948 must
		// stay paired with the floats that LumDimensionsPage_LoadFirstShape loads from +4, +8 and +12. aGiveMsg is not passed
		// on, since tuc always gets 1.
		int shape = txf((CClxComboBox*)((nint)self + 4000));
		switch (shape)
		{
			case 1:
				if (tuc((CClxNumEdit*)((nint)self + 1776), 1) == 0)
				{
					return 0;
				}
				break;
			case 2:
				if (tuc((CClxNumEdit*)((nint)self + 1776), 1) == 0 || tuc((CClxNumEdit*)((nint)self + 1604), 1) == 0)
				{
					return 0;
				}
				break;
			case 3:
				if (tuc((CClxNumEdit*)((nint)self + 1776), 1) == 0 || tuc((CClxNumEdit*)((nint)self + 1604), 1) == 0 || tuc((CClxNumEdit*)((nint)self + 1948), 1) == 0)
				{
					return 0;
				}
				break;
		}
		return 1;
	}

	/// <summary>
	/// Selects the combo entry from the short shape code at +624, then fills only the edits that
	/// shape uses, from the floats at +628, +632 and +636. Code 2, for example, fills +1776 from
	/// +628 and +1604 from +632. For codes other than 1 to 3 the edits are left as they are.
	/// </summary>
	internal static unsafe void LumDimensionsPage_LoadFirstShape(CLumDimensionsPage* self, CLumDat* apLumDat)
	{
		txb((CClxComboBox*)((nint)self + 4000), *(short*)((nint)apLumDat + 624));
		switch (*(short*)((nint)apLumDat + 624))
		{
			case 1:
				tud((CClxNumEdit*)((nint)self + 1776), *(float*)((nint)apLumDat + 624 + 4));
				break;
			case 2:
				tud((CClxNumEdit*)((nint)self + 1776), *(float*)((nint)apLumDat + 624 + 4));
				tud((CClxNumEdit*)((nint)self + 1604), *(float*)((nint)apLumDat + 624 + 8));
				break;
			case 3:
				tud((CClxNumEdit*)((nint)self + 1776), *(float*)((nint)apLumDat + 624 + 4));
				tud((CClxNumEdit*)((nint)self + 1604), *(float*)((nint)apLumDat + 624 + 8));
				tud((CClxNumEdit*)((nint)self + 1948), *(float*)((nint)apLumDat + 624 + 12));
				break;
		}
	}

	internal static unsafe int LumDimensionsPage_ValidateSecondShape(CLumDimensionsPage* self, int aGiveMsg)
	{
		// Same scheme as LumDimensionsPage_ValidateFirstShape, using the combo at +3512, the edits at +928, +756 and +1100, and the
		// data block at +640.
		int shape = txf((CClxComboBox*)((nint)self + 3512));
		switch (shape)
		{
			case 1:
				if (tuc((CClxNumEdit*)((nint)self + 928), 1) == 0)
				{
					return 0;
				}
				break;
			case 2:
				if (tuc((CClxNumEdit*)((nint)self + 928), 1) == 0 || tuc((CClxNumEdit*)((nint)self + 756), 1) == 0)
				{
					return 0;
				}
				break;
			case 3:
				if (tuc((CClxNumEdit*)((nint)self + 928), 1) == 0 || tuc((CClxNumEdit*)((nint)self + 756), 1) == 0 || tuc((CClxNumEdit*)((nint)self + 1100), 1) == 0)
				{
					return 0;
				}
				break;
		}
		return 1;
	}

	/// <summary>
	/// Same as LumDimensionsPage_LoadFirstShape, but for the block at +640 and the edits at +928,
	/// +756 and +1100.
	/// </summary>
	internal static unsafe void LumDimensionsPage_LoadSecondShape(CLumDimensionsPage* self, CLumDat* apLumDat)
	{
		txb((CClxComboBox*)((nint)self + 3512), *(short*)((nint)apLumDat + 640));
		switch (*(short*)((nint)apLumDat + 640))
		{
			case 1:
				tud((CClxNumEdit*)((nint)self + 928), *(float*)((nint)apLumDat + 640 + 4));
				break;
			case 2:
				tud((CClxNumEdit*)((nint)self + 928), *(float*)((nint)apLumDat + 640 + 4));
				tud((CClxNumEdit*)((nint)self + 756), *(float*)((nint)apLumDat + 640 + 8));
				break;
			case 3:
				tud((CClxNumEdit*)((nint)self + 928), *(float*)((nint)apLumDat + 640 + 4));
				tud((CClxNumEdit*)((nint)self + 756), *(float*)((nint)apLumDat + 640 + 8));
				tud((CClxNumEdit*)((nint)self + 1100), *(float*)((nint)apLumDat + 640 + 12));
				break;
		}
	}

	/// <summary>
	/// Shows the double at +1088 in degrees, since 57.29577951308232 is 180 divided by pi; 0.5
	/// radians shows as about 28.65.
	/// </summary>
	internal static unsafe void LumDimensionsPage_LoadAngle(CLumDimensionsPage* self, CLumDat* apLumDat)
	{
		uaf((CClxNumEdit*)((nint)self + 1272), *(double*)((nint)apLumDat + 1088) * 57.29577951308232);
	}

	internal static unsafe void LumDimensionsPage_SaveAngle(CLumDimensionsPage* self, CLumDat* apLumDat)
	{
		// Converts back to radians before storing, the inverse of LumDimensionsPage_LoadAngle.
		vpo(apLumDat, uzd((CClxNumEdit*)((nint)self + 1272)) / 57.29577951308232);
	}

	internal static unsafe int LumDimensionsPage_ValidateAngle(CLumDimensionsPage* self, int aGiveMsg)
	{
		// Unlike LumDimensionsPage_ValidateFirstShape and LumDimensionsPage_ValidateSecondShape, this passes aGiveMsg through.
		return tuc((CClxNumEdit*)((nint)self + 1272), aGiveMsg);
	}

	/// <summary>
	/// Returns the result of vrn as a CRuntimeClass pointer.
	/// </summary>
	internal static unsafe CRuntimeClass* qpk()
	{
		return (CRuntimeClass*)vrn();
	}

	/// <summary>
	/// Runs the dialog base exchange through tvp, where the property pages use tze, then binds two
	/// controls.
	/// </summary>
	internal static unsafe void LuminaireWarning_DoDataExchange(CLuminaireWarning* self, CDataExchange* pDX)
	{
		tvp((CClxDialog*)self, pDX);
		DDX_Control(pDX, 1113, (CWnd*)((nint)self + 156));
		DDX_Control(pDX, 1112, (CWnd*)((nint)self + 316));
	}

	internal static unsafe AFX_MSGMAP* LuminaireWarning_GetMessageMap(CLuminaireWarning* self)
	{
		return (AFX_MSGMAP*)qpt();
	}

	internal static unsafe void LumIsoCandelaPage_DoDataExchange(CLumIsoCandelaPage* self, CDataExchange* pDX)
	{
		tze((CClxPropertyPage*)self, pDX);
		DDX_Control(pDX, 7136, (CWnd*)((nint)self + 176));
		DDX_Control(pDX, 7139, (CWnd*)((nint)self + 336));
		DDX_Control(pDX, 7137, (CWnd*)((nint)self + 452));
	}

	internal static unsafe AFX_MSGMAP* LumIsoCandelaPage_GetMessageMap(CLumIsoCandelaPage* self)
	{
		return (AFX_MSGMAP*)qpz();
	}

	internal static unsafe void LumPolarPage_DoDataExchange(CLumPolarPage* self, CDataExchange* pDX)
	{
		tze((CClxPropertyPage*)self, pDX);
		DDX_Control(pDX, 7005, (CWnd*)((nint)self + 176));
		DDX_Control(pDX, 7003, (CWnd*)((nint)self + 292));
		DDX_Control(pDX, 7002, (CWnd*)((nint)self + 408));
	}

	internal static unsafe AFX_MSGMAP* LumPolarPage_GetMessageMap(CLumPolarPage* self)
	{
		return (AFX_MSGMAP*)qqj();
	}
}
