/*
 * Defines the cell entries looked up by numeric id. Ids 0 to 144 index the fixed table, and any
 * higher id builds an entry on the fly for a 16-column grid of 8 by 8 cells, using the same kind
 * and mode as entry 0. A row's position in the array is its id, so inserting or removing a row
 * renumbers every row after it.
 */
using System;
using static Ids;

/// <summary>
/// Only static members; CellSets is a public array, so its elements can be replaced by any code
/// that holds the class.
/// </summary>
class CellTable
{
	/// <summary>
	/// Rows are positional: GetCellSet reads CellSets[id] directly, so the trailing index comments
	/// mark ids and have to shift if rows are added. The CellKind stored in each row is not used
	/// for the lookup here. Many rows come in pairs with the same rectangle that differ only in the
	/// eighth argument (1 versus 0), such as LA_19 and LA_20 or LA_84 and LA_85. Within rows of one
	/// size, the fifth argument steps by the width, for example LA_58 to LA_75 step 24 along the
	/// row at 280.
	/// </summary>
	public static EScellSet[] CellSets = new EScellSet[]
	{
		new EScellSet(CellKind.ESA_LCT_, Mode.Tex2, 256, 0, 0, 32, 32, 0, 0),			//0
		new EScellSet(CellKind.ESA_L_2nd____, Mode.Tex1, 512, 0, 0, 160, 120, 0, 0),
		new EScellSet(CellKind.ESA_R_2nd____, Mode.Tex1, 512, 160, 0, 160, 120, 0, 0),
		new EScellSet(CellKind.ESA_L_4th____, Mode.Tex1, 512, 0, 120, 160, 120, 0, 0),	//3
		new EScellSet(CellKind.ESA_R_4th____, Mode.Tex1, 512, 160, 120, 160, 120, 0, 0),
		new EScellSet(CellKind.legal, Mode.R320, 512, 0, 0, 320, 240, 0, 0),	//5
		new EScellSet(CellKind.ESA_CREDIT___, Mode.R320, 512, 0, 240, 280, 112, 0, 0),
		new EScellSet(CellKind.LA_1, Mode.MainChara, 512, 0, 0, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_2, Mode.MainChara, 512, 0, 0, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_3, Mode.MainChara, 512, 64, 0, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_4, Mode.MainChara, 512, 128, 0, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_5, Mode.MainChara, 512, 64, 0, 64, 64, 0, 0),	//11
		new EScellSet(CellKind.LA_6, Mode.MainChara, 512, 128, 0, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_7, Mode.MainChara, 512, 192, 0, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_8, Mode.MainChara, 512, 192, 0, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_9, Mode.MainChara, 512, 256, 0, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_10, Mode.MainChara, 512, 256, 0, 64, 64, 0, 0),	//16
		new EScellSet(CellKind.LA_11, Mode.MainChara, 512, 320, 0, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_12, Mode.MainChara, 512, 320, 0, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_13, Mode.MainChara, 512, 384, 0, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_14, Mode.MainChara, 512, 448, 0, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_15, Mode.MainChara, 512, 384, 0, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_16, Mode.MainChara, 512, 448, 0, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_17, Mode.MainChara, 512, 320, 64, 32, 32, 1, 0),	//23
		new EScellSet(CellKind.LA_18, Mode.MainChara, 512, 320, 64, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_19, Mode.MainChara, 512, 256, 64, 64, 64, 1, 0),	//IMPACT（白縁取り）
		new EScellSet(CellKind.LA_20, Mode.MainChara, 512, 256, 64, 64, 64, 0, 0),	//IMPACT（縁取りなし）
		new EScellSet(CellKind.LA_21, Mode.MainChara, 512, 0, 64, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_22, Mode.MainChara, 512, 32, 64, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_23, Mode.MainChara, 512, 64, 64, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_24, Mode.MainChara, 512, 96, 64, 32, 32, 0, 0),	//30
		new EScellSet(CellKind.LA_25, Mode.MainChara, 512, 0, 96, 16, 16, 0, 0),
		new EScellSet(CellKind.ARROW____, Mode.MainChara, 512, 16, 96, 16, 16, 0, 0),
		new EScellSet(CellKind.LA_27, Mode.MainChara, 512, 192, 96, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_28, Mode.MainChara, 512, 224, 96, 32, 32, 0, 0),
		new EScellSet(CellKind.NOCT_UP___, Mode.MainChara, 512, 64, 96, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_30, Mode.MainChara, 512, 96, 96, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_31, Mode.MainChara, 512, 128, 96, 32, 32, 0, 0),
		new EScellSet(CellKind.NOCT_LST___, Mode.MainChara, 512, 160, 96, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_33, Mode.MainChara, 512, 480, 64, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_34, Mode.MainChara, 512, 480, 96, 32, 32, 0, 0),	//40
		new EScellSet(CellKind.LA_35, Mode.MainChara, 512, 32, 96, 16, 16, 0, 0),
		new EScellSet(CellKind.LA_36, Mode.MainChara, 512, 48, 96, 16, 16, 0, 0),
		new EScellSet(CellKind.LA_37, Mode.MainChara, 512, 32, 112, 16, 16, 0, 0),
		new EScellSet(CellKind.LA_38, Mode.MainChara, 512, 48, 112, 16, 16, 0, 0),
		new EScellSet(CellKind.LA_39, Mode.MainChara, 512, 352, 64, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_40, Mode.MainChara, 512, 384, 64, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_41, Mode.MainChara, 512, 416, 64, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_42, Mode.MainChara, 512, 448, 64, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_43, Mode.MainChara, 512, 352, 96, 32, 32, 0, 0),	//49
		new EScellSet(CellKind.LA_44, Mode.MainChara, 512, 384, 96, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_45, Mode.MainChara, 512, 416, 96, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_46, Mode.MainChara, 512, 448, 96, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_47, Mode.MainChara, 512, 0, 128, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_48, Mode.MainChara, 512, 64, 128, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_49, Mode.MainChara, 512, 128, 128, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_50, Mode.MainChara, 512, 192, 128, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_51, Mode.MainChara, 512, 256, 128, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_52, Mode.MainChara, 512, 320, 128, 64, 64, 0, 0), //58
		new EScellSet(CellKind.LA_53, Mode.MainChara, 512, 384, 128, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_54, Mode.MainChara, 512, 448, 128, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_55, Mode.MainChara, 512, 320, 96, 16, 16, 0, 0),
		new EScellSet(CellKind.LA_56, Mode.MainChara, 512, 0, 112, 16, 16, 0, 0),
		new EScellSet(CellKind.LA_57, Mode.MainChara, 512, 16, 112, 16, 16, 0, 0),
		new EScellSet(CellKind.LA_58, Mode.MainChara, 512, 0, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_59, Mode.MainChara, 512, 24, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_60, Mode.MainChara, 512, 48, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_61, Mode.MainChara, 512, 72, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_62, Mode.MainChara, 512, 96, 280, 24, 32, 0, 0),	//68
		new EScellSet(CellKind.LA_63, Mode.MainChara, 512, 120, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_64, Mode.MainChara, 512, 144, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_65, Mode.MainChara, 512, 168, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_66, Mode.MainChara, 512, 192, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_67, Mode.MainChara, 512, 216, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_68, Mode.MainChara, 512, 240, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_69, Mode.MainChara, 512, 264, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_70, Mode.MainChara, 512, 288, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_71, Mode.MainChara, 512, 312, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_72, Mode.MainChara, 512, 336, 280, 24, 32, 0, 0),//78
		new EScellSet(CellKind.LA_73, Mode.MainChara, 512, 360, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_74, Mode.MainChara, 512, 384, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_75, Mode.MainChara, 512, 408, 280, 24, 32, 0, 0),
		new EScellSet(CellKind.LA_76, Mode.MainChara, 512, 0, 192, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_77, Mode.MainChara, 512, 24, 192, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_78, Mode.MainChara, 512, 48, 192, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_79, Mode.MainChara, 512, 72, 192, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_80, Mode.MainChara, 512, 96, 192, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_81, Mode.MainChara, 512, 120, 192, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_82, Mode.MainChara, 512, 144, 192, 24, 24, 0, 0),//88
		new EScellSet(CellKind.LA_83, Mode.MainChara, 512, 168, 192, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_84, Mode.MainChara, 512, 64, 216, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_85, Mode.MainChara, 512, 64, 216, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_86, Mode.MainChara, 512, 96, 248, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_87, Mode.MainChara, 512, 96, 248, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_88, Mode.MainChara, 512, 96, 216, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_89, Mode.MainChara, 512, 96, 216, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_90, Mode.MainChara, 512, 64, 248, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_91, Mode.MainChara, 512, 64, 248, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_92, Mode.MainChara, 512, 8, 224, 48, 48, 0, 0),//98
		new EScellSet(CellKind.LA_93, Mode.MainChara, 512, 360, 224, 48, 48, 0, 0),
		new EScellSet(CellKind.LA_94, Mode.MainChara, 512, 200, 216, 48, 48, 1, 0),
		new EScellSet(CellKind.LA_95, Mode.MainChara, 512, 200, 216, 48, 48, 0, 0),
		new EScellSet(CellKind.LA_96, Mode.MainChara, 512, 256, 216, 48, 16, 0, 0),
		new EScellSet(CellKind.LA_97, Mode.MainChara, 512, 304, 216, 48, 16, 0, 0),
		new EScellSet(CellKind.LA_98, Mode.MainChara, 512, 256, 232, 48, 16, 0, 0),
		new EScellSet(CellKind.LA_99, Mode.MainChara, 512, 304, 232, 48, 16, 0, 0),
		new EScellSet(CellKind.LA_100, Mode.MainChara, 512, 256, 248, 48, 16, 0, 0),
		new EScellSet(CellKind.LA_101, Mode.MainChara, 512, 304, 248, 48, 16, 0, 0),//107
		new EScellSet(CellKind.LA_102, Mode.MainChara, 512, 0, 336, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_103, Mode.MainChara, 512, 72, 344, 48, 48, 0, 0),
		new EScellSet(CellKind.LA_104, Mode.MainChara, 512, 432, 280, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_105, Mode.MainChara, 512, 0, 312, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_106, Mode.MainChara, 512, 24, 312, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_107, Mode.MainChara, 512, 48, 312, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_108, Mode.MainChara, 512, 72, 312, 24, 24, 0, 0),
		new EScellSet(CellKind.LA_109, Mode.Tex0, 512, 0, 0, 320, 240, 0, 0),
		new EScellSet(CellKind.LA_110, Mode.Tex0, 512, 384, 0, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_111, Mode.Tex0, 512, 384, 64, 64, 64, 0, 0),//117
		new EScellSet(CellKind.LA_112, Mode.Tex0, 512, 384, 128, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_113, Mode.Tex0, 512, 384, 192, 64, 64, 0, 0),
		new EScellSet(CellKind.LA_114, Mode.Tex0, 512, 384, 0, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_115, Mode.Tex0, 512, 384, 64, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_116, Mode.Tex0, 512, 384, 128, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_117, Mode.Tex0, 512, 384, 192, 64, 64, 1, 0),
		new EScellSet(CellKind.LA_118, Mode.Tex0, 512, 336, 0, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_119, Mode.Tex0, 512, 336, 32, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_120, Mode.Tex0, 512, 336, 64, 32, 32, 0, 0),//126
		new EScellSet(CellKind.LA_121, Mode.Tex0, 512, 336, 96, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_122, Mode.Tex0, 512, 336, 128, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_123, Mode.Tex0, 512, 336, 160, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_124, Mode.Tex0, 512, 336, 192, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_125, Mode.Tex0, 512, 336, 224, 32, 32, 0, 0),
		new EScellSet(CellKind.LA_126, Mode.Tex0, 512, 336, 0, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_127, Mode.Tex0, 512, 336, 32, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_128, Mode.Tex0, 512, 336, 64, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_129, Mode.Tex0, 512, 336, 96, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_130, Mode.Tex0, 512, 336, 128, 32, 32, 1, 0),//136
		new EScellSet(CellKind.LA_131, Mode.Tex0, 512, 336, 160, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_132, Mode.Tex0, 512, 336, 192, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_133, Mode.Tex0, 512, 336, 224, 32, 32, 1, 0),
		new EScellSet(CellKind.LA_134, Mode.Tex0, 512, 16, 256, 160, 96, 0, 0),
		new EScellSet(CellKind.LA_135, Mode.Tex0, 512, 16, 256, 160, 96, 1, 0),
		new EScellSet(CellKind.Lcell0________, Mode.R1280_, 1280, 0, 0, 1280, 720, 0, 0),//142
		new EScellSet(CellKind.Lcell_1_______, Mode.Cg2__, 64, 0, 0, 64, 64, 0, 0),
		new EScellSet(CellKind.Lcell_2_______, Mode.Cg2__, 64, 0, 64, 64, 64, 0, 0),//144
	};

	//指定されたセル情報への参照を返す
	public static EScellSet GetCellSet( UInt32 cellid )
	{
		// The table holds 145 rows (indices 0 to 144), so 145 is both the first generated id and
		// the offset removed below; adding a row to CellSets means raising both.
		if ( cellid >= 145 )
		{
			// Rebases the id so the generated grid starts at 0: id 145 becomes cell 0, id 165
			// becomes 20.
			cellid -= 145;
			// The low four bits pick the column, which gives 16 columns per row; 20 gives column
			// 4.
			UInt32 x_id = cellid & 0xF;
			// Integer division picks the row; 20 gives row 1, so ids 145 to 160 form the first
			// row.
			UInt32 y_id = cellid / 16;
			// Offsets step by 8, so id 165 yields (32, 8) with size 8 by 8. A new entry is
			// constructed on every call, and 128 is passed where entry 0 has 256.
			return new EScellSet( CellKind.ESA_LCT_, Mode.Tex2, 128, x_id*8, y_id*8, 8, 8, 0, 0);
		}
		// Ids are unsigned and everything from 145 up returned above, so only 0 to 144 reach this
		// index.
		return CellSets[ cellid ];
	}
}
