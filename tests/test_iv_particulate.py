"""Job 4: the I/V particulate matter report print."""
from conftest import cell_after, print_area, sign_in


def report(data, slno):
    return print_area(sign_in(), Print="IVParticulate", Pt_No=data["pt"], ipno=data["ip"], slno=slno)[0]


def test_report_with_pharmacy_section(data):
    html = report(data, data["iv_pharmacy"])
    for text in ("REPORTING FOR PARTICULATE MATTER IN I/V BOTTLES", "<strong>John Test</strong>", "NORMAL SALINE", "B123",
                 "ACME PHARMA", "<td colspan='3'>YES</td>", "POTASSIUM CHLORIDE", "13/12/2026 02:07 PM", "13/12/2026 03:00 PM",
                 "NURSE ANN", "NURSE BOB", "Discontinue I/v solution </br>Send the Bottle/set/form to The Nursing Office </br></td>",
                 "PHARMACY", "PHARM CARL", "13/12/2026 05:00 PM", "RETURNED TO SUPPLIER", "FIBRES FOUND", "INFORMED"):
        assert text in html
    assert "Seal the Bottle" not in html


def test_report_without_pharmacy_section(data):
    html = report(data, data["iv_nursing"])
    assert "NORMAL SALINE" in html and "13/12/2026 03:30 PM" in html
    assert "PHARMACY" not in html and "PHARM CARL" not in html


def test_unknown_slno_prints_headers_and_patient_box_only(data):
    html = report(data, "0")
    assert "REPORTING FOR PARTICULATE MATTER IN I/V BOTTLES" in html and "<strong>John Test</strong>" in html
    assert "I/v solution name" not in html


def test_report_without_ipno_shows_the_latest_admission(data):
    html = print_area(sign_in(), Print="IVParticulate", Pt_No=data["pt"], slno=data["iv_nursing"])[0]
    assert "<strong>John Test</strong>" in html and cell_after(html, "IP No.") == "<strong>" + data["ip"] + "</strong>"
