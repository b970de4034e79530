/// <summary>
/// Parameter names of the analytics events, used through nameof.
/// </summary>
public enum Identity
{
    /// <summary>
    /// Read through nameof, each member's spelling is the parameter name sent with the events, so
    /// renaming one changes the analytics data.
    /// </summary>
    hangar_id,
    highest_hangar_id,
    mission_number,
    current_state_index,
    current_state_name,
    current_substate_index,
    current_substate_name,
    total_time_played,
    total_in_app_time,
    current_money,
    current_hard_currency,
    message,
    stack_trace,
    comment,
    step_name,
    step_index,
    ad_network,
    ad_source,
    ad_result,
    placement_id,
    loading_time,
    device,
    os_version,
    hc_source,
    hc_current,
    hc_spent,
    product_id,
    transaction_result,
    version_number
}
