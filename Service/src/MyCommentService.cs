using System;
using System.Collections.Generic;
using System.Linq;
using Dto;

namespace Service
{
    /// <summary>
    /// Comments on items (an appointment's remark is the comment on its id).
    /// </summary>
    public class MyCommentService
    {
        private const string Comments = "MyComment";

        public void Merge(MyCommentDto comment, string op)
        {
            var old = DtoStore.Get<MyCommentDto>(Comments, comment.Id);
            comment.CreatedAt = old == null ? DateTime.Now : old.CreatedAt;
            comment.CreatedBy = old == null ? op : old.CreatedBy;
            comment.UpdatedAt = DateTime.Now;
            comment.UpdatedBy = op;
            DtoStore.Save(Comments, comment);
        }

        /// <summary>
        /// The comments on an item, the first written first.
        /// </summary>
        public List<MyCommentDto> FindByItemId(string itemId)
        {
            return DtoStore.All<MyCommentDto>(Comments).Where(c => c.ItemId == itemId).OrderBy(c => c.CreatedAt).ToList();
        }
    }
}
