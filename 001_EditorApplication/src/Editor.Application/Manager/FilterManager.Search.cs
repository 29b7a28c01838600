/*
 * Builds the lists of SQL WHERE conditions that FilterManager uses for advanced-search filtering
 * and for showing repeated keywords. The search path looks up the advanced search chosen for a
 * data type in the shared SelecedMadSearch lookup and turns each of its items into a condition
 * through GetFilterWhere_SearchItem. The repeat-keyword path works only for the Group data type.
 * It reads the delete-repeat-keyword setting, using defaults when none is saved, and picks one of
 * three raw SQL clauses on the keyword table from the same-mode and exact-phrase flags. Both
 * repeat-keyword overloads end with a KeywordGroup not-equal condition; they differ only in
 * whether the target type comes from the caller or from the saved setting.
 */
using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.EditorDB;
using Editor.Domain.Setting;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Editor.BLL.Factory;

namespace Editor.Application.Manager
{
    public partial class FilterManager
    {
        #region ---- 筛选条件设置 ---- 


		/// <summary>
		/// 生成选择的筛选条件
		/// </summary>
		/// <param name="datatype"></param>
		/// <returns></returns>
		private static List<SqlWhere> GetFilterWhere_Search(EDataType datatype)
		{
			// The returned list holds one condition per search item that produced one; the caller
			// receives it as a flat list, not as a single nested group.
			List<SqlWhere> sList = new List<SqlWhere>();
			SqlWhere swhere = new SqlWhere();
			MAdSearch madsearch = new MAdSearch();
			// The selected advanced search is read from shared state keyed by data type, so the
			// result depends on what was stored for that type before this call.
			SelecedMadSearch.TryGetValue(datatype, out madsearch);
			swhere.Wheres = new List<SqlWhere>();
		    swhere.Connection = ESqlConnectionSign.AND;
			// A null search, a null item list or an empty item list each yield an empty list,
			// which adds no search restriction at all.
			if (madsearch == null || madsearch.SearchsItems == null || madsearch.SearchsItems.Count == 0)
			{
				return sList;
			}

			foreach (MSearchItem searchItem in madsearch.SearchsItems)
			{
				// Each item is converted on its own, and items that give back null are skipped, so
				// the list can be shorter than SearchsItems; for example three items where one
				// returns null give two conditions.
				swhere = GetFilterWhere_SearchItem(searchItem, datatype);
				if (swhere != null)
				{
					sList.Add(swhere);
				}
			}
			return sList;
		}


        /// <summary>
        /// 重复词筛选条件
        /// </summary>
        /// <returns></returns>
        private static List<SqlWhere> GetFilterWhere_RepeatKey(EDataType datatype, EDataType targetType)
        {
            // Returns an empty list unless datatype is Group; otherwise it returns the clause
            // chosen from the setting flags followed by the KeywordGroup not-equal condition.
            var sList = new List<SqlWhere>();
            // When no setting is saved, the defaults below leave IsSameMode false, so the
            // KeywordGroupSN clause is the one that gets used.
            DelRepeatKeywordSetting setting = EditorSettingManager.LoadDelRepeatKeywordSetting();
            if (setting == null)
            {
                setting = new DelRepeatKeywordSetting();
                setting.IsSameMode = false;
                setting.IsSamePhrash = false;
                setting.TargetType = EDataType.Account;
                setting.IsUnShowDeleatedKeyword = false;
                setting.IsUnShowPausedKeyword = false;
                setting.IsSaveAllInGroup = true;
            }
            // The setting is loaded before this check, but any data type other than Group returns
            // no conditions here.
            if (datatype != EDataType.Group)
            {
                return sList;
            }
            // Only Account, Plan and Group add a custom clause, and all three build the same SQL
            // from the same flags. Any other target type adds no custom clause, yet the
            // KeywordGroup not-equal condition after the switch is still appended.
            switch (targetType)
            {
                case EDataType.Account://账户
                    {
                        //只获取重复词中的[保留关键词]
                        var strKeywordSql = string.Empty;
                        // Three cases: same mode with exact phrase, same mode alone, and neither
                        // flag. For example, IsSameMode true with IsSamePhrash false keeps
                        // keywords whose KeywordGroup is set and not empty.
                        if (setting.IsSameMode)
                        {
                            if (setting.IsSamePhrash)   // 精确匹配模式——排除可选关键词
                            {
                                // Exact-phrase mode keeps keywords with a non-empty KeywordGroup
                                // and a null OptionKeyword, then drops any keyword whose Id
                                // appears as another row's ExcludeKeyId. The IS NOT NULL filter in
                                // that subquery matters because in SQL a NOT IN against a list
                                // that contains NULL matches no rows.
                                strKeywordSql = $@" [{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='') AND [{JW_Keyword.TableName}].[OptionKeyword] IS NULL";
                                //排除已排除的词
                                strKeywordSql += $@" AND [{JW_Keyword.TableName}].[Id] NOT IN(SELECT [{JW_Keyword.TableName}].[ExcludeKeyId] FROM [{JW_Keyword.TableName}] WHERE [{JW_Keyword.TableName}].[ExcludeKeyId] IS NOT NULL)";
                            }
                            else
                            {
                                strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='')";
                            }
                        }
                        else
                        {
                            // Without same mode, membership is decided by KeywordGroupSN instead
                            // of KeywordGroup, keeping rows where that column is neither NULL nor
                            // an empty string.
                            strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroupSN] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroupSN]='')";
                        }

                        // The raw SQL text goes through the keyword DAL as a custom condition
                        // joined with AND.
                        SqlWhere swheres = DalFactory.EditorDB.Keyword.GetWhereCustom(ESqlConnectionSign.AND, strKeywordSql);
                        sList.Add(swheres);

                        break;
                    }
                // The Plan branch produces exactly the same clause as the Account branch for the
                // same flags.
                case EDataType.Plan://计划
                    {
                        //只获取重复词中的[保留关键词]
                        var strKeywordSql = string.Empty;
                        if (setting.IsSameMode)
                        {
                            if (setting.IsSamePhrash)   // 精确匹配模式——排除可选关键词
                            {
                                strKeywordSql = $@" [{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='') AND [{JW_Keyword.TableName}].[OptionKeyword] IS NULL";
                                //排除已排除的词
                                strKeywordSql += $@" AND [{JW_Keyword.TableName}].[Id] NOT IN(SELECT [{JW_Keyword.TableName}].[ExcludeKeyId] FROM [{JW_Keyword.TableName}] WHERE [{JW_Keyword.TableName}].[ExcludeKeyId] IS NOT NULL)";
                            }
                            else   // 排除保留关键词
                            {
                                strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='')";
                            }
                        }
                        else
                        {
                            strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroupSN] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroupSN]='')";
                        }

                        SqlWhere swheres = DalFactory.EditorDB.Keyword.GetWhereCustom(ESqlConnectionSign.AND, strKeywordSql);
                        sList.Add(swheres);

                        break;
                    }
                // The Group branch likewise matches the Account branch; the target type changes
                // nothing in the SQL text.
                case EDataType.Group://单元
                    {
                        //只获取重复词中的[保留关键词]
                        var strKeywordSql = string.Empty;
                        if (setting.IsSameMode)
                        {
                            if (setting.IsSamePhrash)   // 精确匹配模式——排除可选关键词
                            {
                                strKeywordSql = $@" [{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='') AND [{JW_Keyword.TableName}].[OptionKeyword] IS NULL";
                                //排除已排除的词
                                strKeywordSql += $@" AND [{JW_Keyword.TableName}].[Id] NOT IN(SELECT [{JW_Keyword.TableName}].[ExcludeKeyId] FROM [{JW_Keyword.TableName}] WHERE [{JW_Keyword.TableName}].[ExcludeKeyId] IS NOT NULL)";
                            }
                            else   // 排除保留关键词
                            {
                                strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='')";
                            }
                        }
                        else
                        {
                            strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroupSN] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroupSN]='')";
                        }

                        SqlWhere swheres = DalFactory.EditorDB.Keyword.GetWhereCustom(ESqlConnectionSign.AND, strKeywordSql);
                        sList.Add(swheres);

                        break;
                    }
            }
            // After the switch, an AND not-equal condition on the KeywordGroup column against
            // ETagType.Word is always added, so a Group call returns two conditions for the three
            // handled target types and one otherwise.
            SqlWhere swhere = DalFactory.EditorDB.Keyword.GetWhereNotEqual(ESqlConnectionSign.AND, "KeywordGroup", ETagType.Word);
            sList.Add(swhere);
            return sList;
        }

        /// <summary>
        /// 重复词筛选条件（目标类型取自设置）
        /// </summary>
        /// <returns></returns>
        private static List<SqlWhere> GetFilterWhere_RepeatKey(EDataType datatype)
        {
            // Same result as the two-argument overload, except that the target type is taken from
            // the saved setting rather than from a parameter.
            var sList = new List<SqlWhere>();
            // Unlike the other overload, the data type is checked before the setting is loaded, so
            // non-Group calls never read the setting.
            if (datatype != EDataType.Group)
            {
                return sList;
            }
            DelRepeatKeywordSetting setting = EditorSettingManager.LoadDelRepeatKeywordSetting();
            // The fallback sets TargetType to Account, so with no saved setting the Account branch
            // runs with IsSameMode false and the KeywordGroupSN clause is used.
            if (setting == null)
            {
                setting = new DelRepeatKeywordSetting();
                setting.IsSameMode = false;
                setting.IsSamePhrash = false;
                setting.TargetType = EDataType.Account;
                setting.IsUnShowDeleatedKeyword = false;
                setting.IsUnShowPausedKeyword = false;
                setting.IsSaveAllInGroup = true;
            }
            // A saved TargetType outside Account, Plan and Group skips the custom clause and
            // leaves only the KeywordGroup not-equal condition.
            switch (setting.TargetType)
            {
                case EDataType.Account://账户
                    {
                        //只获取重复词中的[保留关键词]
                        var strKeywordSql = string.Empty;
                        if (setting.IsSameMode)
                        {
                            if (setting.IsSamePhrash)   // 精确匹配模式——排除可选关键词
                            {
                                strKeywordSql = $@" [{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='') AND [{JW_Keyword.TableName}].[OptionKeyword] IS NULL";
                                //排除已排除的词
                                strKeywordSql += $@" AND [{JW_Keyword.TableName}].[Id] NOT IN(SELECT [{JW_Keyword.TableName}].[ExcludeKeyId] FROM [{JW_Keyword.TableName}] WHERE [{JW_Keyword.TableName}].[ExcludeKeyId] IS NOT NULL)";
                            }
                            else
                            {
                                strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='')";
                            }
                        }
                        else
                        {
                            strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroupSN] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroupSN]='')";
                        }

                        SqlWhere swheres = DalFactory.EditorDB.Keyword.GetWhereCustom(ESqlConnectionSign.AND, strKeywordSql);
                        sList.Add(swheres);

                        break;
                    }
                // The Plan branch yields the same SQL as the Account branch above.
                case EDataType.Plan://计划
                    {
                        //只获取重复词中的[保留关键词]
                        var strKeywordSql = string.Empty;
                        if (setting.IsSameMode)
                        {
                            if (setting.IsSamePhrash)   // 精确匹配模式——排除可选关键词
                            {
                                strKeywordSql = $@" [{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='') AND [{JW_Keyword.TableName}].[OptionKeyword] IS NULL";
                                //排除已排除的词
                                strKeywordSql += $@" AND [{JW_Keyword.TableName}].[Id] NOT IN(SELECT [{JW_Keyword.TableName}].[ExcludeKeyId] FROM [{JW_Keyword.TableName}] WHERE [{JW_Keyword.TableName}].[ExcludeKeyId] IS NOT NULL)";
                            }
                            else   // 排除保留关键词
                            {
                                strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='')";
                            }
                        }
                        else
                        {
                            strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroupSN] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroupSN]='')";
                        }

                        SqlWhere swheres = DalFactory.EditorDB.Keyword.GetWhereCustom(ESqlConnectionSign.AND, strKeywordSql);
                        sList.Add(swheres);

                        break;
                    }
                // The Group branch yields the same SQL as the Account branch above.
                case EDataType.Group://单元
                    {
                        //只获取重复词中的[保留关键词]
                        var strKeywordSql = string.Empty;
                        if (setting.IsSameMode)
                        {
                            if (setting.IsSamePhrash)   // 精确匹配模式——排除可选关键词
                            {
                                strKeywordSql = $@" [{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='') AND [{JW_Keyword.TableName}].[OptionKeyword] IS NULL";
                                //排除已排除的词
                                strKeywordSql += $@" AND [{JW_Keyword.TableName}].[Id] NOT IN(SELECT [{JW_Keyword.TableName}].[ExcludeKeyId] FROM [{JW_Keyword.TableName}] WHERE [{JW_Keyword.TableName}].[ExcludeKeyId] IS NOT NULL)";
                            }
                            else   // 排除保留关键词
                            {
                                strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroup] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroup]='')";
                            }
                        }
                        else
                        {
                            strKeywordSql = $@"[{JW_Keyword.TableName}].[Id] IN(SELECT [{JW_Keyword.TableName}].[Id] FROM [{JW_Keyword.TableName}] WHERE NOT [{JW_Keyword.TableName}].[KeywordGroupSN] IS NULL AND NOT [{JW_Keyword.TableName}].[KeywordGroupSN]='')";
                        }

                        SqlWhere swheres = DalFactory.EditorDB.Keyword.GetWhereCustom(ESqlConnectionSign.AND, strKeywordSql);
                        sList.Add(swheres);

                        break;
                    }
            }
            // Appended last on every Group path, just as in the two-argument overload.
            SqlWhere swhere = DalFactory.EditorDB.Keyword.GetWhereNotEqual(ESqlConnectionSign.AND, "KeywordGroup", ETagType.Word);
            sList.Add(swhere);
            return sList;
        }
		#endregion
    }
}
